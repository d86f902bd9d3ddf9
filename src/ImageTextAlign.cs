using System.ComponentModel;

namespace C1.Web.C1Command
{
	/// <summary>
	/// An item image text align describe how the image text align relative to the 
	/// descriptive text inside a MenuItem of C1Command.
	/// Following table shows the correspondence
	///  
	///	<TABLE>
	///		<tr>
	///			<td><strong>ImageTextAlign</strong></td>
	///			<td><strong>Inner text align</strong></td>
	///		</TR>
	///
	///		<tr>
	///			<td><code>Default</code></td>
	///			<td>Left</td>
	///		</TR>
	///		<tr>
	///			<td><code>LeftOfText</code></td>
	///			<td>Left</td>
	///		</TR>
	///		<tr>
	///			<td><code>TopOfText</code></td>
	///			<td>TopCenter</td>
	///		</TR>
	///		<tr>
	///			<td><code>RightOfText</code></td>
	///			<td>Right</td>
	///		</TR>
	///		<tr>
	///			<td><code>BottomOfText</code></td>
	///			<td>BottomCenter</td>
	///		</TR>
	///	</TABLE>
	/// </summary>
	public enum ImageTextAlign
	{ 
		/// <summary>
		/// <code>Default</code> means treat the align as <code>ImageTextAlign.LeftOfText</code>
		/// </summary>
		[ Description("Default: same as LeftOfText")]		
		Default,
		/// <summary>
		/// <code>LeftOfText</code> means the text is at left and align left; the image is primeval.
		/// That's the original rendering methods.
		/// </summary>
		[ Description("LeftOfText")]		
		LeftOfText,
		/// <summary>
		/// <code>TopOfText</code> means the text is at top and align top; the image is primeval.
		/// </summary>
		[ Description("TopOfText")]		
		TopOfText, 
		/// <summary>
		/// <code>RightOfText</code> means the text is at right and align right; the image is primeval.
		/// </summary>
		[ Description("RightOfText")]		
		RightOfText,
		/// <summary>
		/// <code>BottomOfText</code> means the text is at bottom and align bottom; the image is primeval.
		/// </summary>
		[ Description("BottomOfText")]		
		BottomOfText 
	}
}

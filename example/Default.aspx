<%@ Page Language="C#" %>
<%@ Register TagPrefix="c1c" Namespace="C1.Web.C1Command" Assembly="C1.Web.C1Command" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		XmlMenu.LoadTree(new System.Xml.XmlTextReader(Server.MapPath("menu.xml")));
	}

	void Menu_ItemCommand(object sender, C1.Web.C1Command.ItemCommandEventArgs e)
	{
		Result.Text = "ItemCommand " + e.CommandName + " " + e.CommandArgument;
	}

	void SubMenu_ItemCommand(object sender, C1.Web.C1Command.ItemCommandEventArgs e)
	{
		Result.Text = "SubMenu ItemCommand " + e.CommandName + " " + e.CommandArgument;
	}

	void SaveButton_Click(object sender, EventArgs e)
	{
		Result.Text = "Click SaveButton";
	}
</script>
<html>
<head>
	<title>C1.Web.C1Command example</title>
</head>
<body>
	<form id="form1" runat="server">
		<p><asp:Label ID="Result" runat="server" EnableViewState="false" /></p>

		<c1c:C1WebMenu ID="MainMenu" runat="server" MenuLayout="Horizontal" OnItemCommand="Menu_ItemCommand">
			<c1c:C1MenuItem ID="FileItem" runat="server" Text="File" CommandName="File" CommandArgument="file" SubMenuID="FileMenu" />
			<c1c:C1MenuItem ID="EditItem" runat="server" Text="Edit" CommandName="Edit" CommandArgument="edit" ImageUrl="edit.svg" />
			<c1c:C1MenuItem ID="LinkItem" runat="server" Text="Home" LinkUrl="Default.aspx" />
		</c1c:C1WebMenu>

		<c1c:C1SubMenu ID="FileMenu" runat="server" RootMenuID="MainMenu" ParentItemID="FileItem" OnItemCommand="SubMenu_ItemCommand">
			<c1c:C1MenuItem ID="NewItem" runat="server" Text="New" CommandName="New" CommandArgument="doc" Checked="true" />
			<c1c:C1MenuItem ID="OpenItem" runat="server" Text="Open" CommandName="Open" Checked="true" Radio="true" />
			<c1c:C1MenuItem ID="Delimiter1" runat="server" Delimiter="true" />
			<c1c:C1MenuItem ID="RecentCaption" runat="server" Text="Recent" Caption="true" />
			<c1c:C1MenuItem ID="ExportItem" runat="server" Text="Export" SubMenuID="ExportMenu" />
		</c1c:C1SubMenu>

		<c1c:C1SubMenu ID="ExportMenu" runat="server" RootMenuID="MainMenu" ParentItemID="ExportItem" OnItemCommand="SubMenu_ItemCommand">
			<c1c:C1MenuItem ID="PdfItem" runat="server" Text="PDF" CommandName="Export" CommandArgument="pdf" />
			<c1c:C1MenuItem ID="HtmlItem" runat="server" Text="HTML" CommandName="Export" CommandArgument="html" />
		</c1c:C1SubMenu>

		<c1c:C1WebMenu ID="XmlMenu" runat="server" OnItemCommand="Menu_ItemCommand" />

		<c1c:C1WebToolBar ID="ToolBar" runat="server">
			<c1c:C1WebToolBarButton ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Click" HoverStyle-BackColor="Yellow" />
			<c1c:C1WebToolBarButton ID="HomeButton" runat="server" Text="Home" LinkUrl="Default.aspx" />
			<c1c:C1WebToolBarButton ID="PrintButton" runat="server" Text="Print" Enabled="false" />
			<c1c:C1WebToolBarSeparator ID="Separator1" runat="server" />
			<c1c:C1WebToolBarToggleGroup ID="AlignGroup" runat="server">
				<c1c:C1WebToolBarButton ID="LeftButton" runat="server" Text="Left" IsPushed="true" />
				<c1c:C1WebToolBarButton ID="CenterButton" runat="server" Text="Center" />
				<c1c:C1WebToolBarButton ID="RightButton" runat="server" Text="Right" />
			</c1c:C1WebToolBarToggleGroup>
			<c1c:C1WebToolBar ID="NestedBar" runat="server" Layout="Vertical">
				<c1c:C1WebToolBarButton ID="UpButton" runat="server" Text="Up" />
				<c1c:C1WebToolBarButton ID="DownButton" runat="server" Text="Down" />
			</c1c:C1WebToolBar>
		</c1c:C1WebToolBar>

		<c1c:C1WebGroupBar ID="GroupBar" runat="server" IsSingleExpanded="true" Layout="Vertical" Width="200px">
			<c1c:C1WebGroup ID="MailGroup" runat="server">
				<c1c:C1WebGroupBarButton ID="MailButton" runat="server" Text="Mail" />
				<c1c:C1WebGroupBarItemsContainer ID="MailItems" runat="server" IsExpanded="true">
					<c1c:C1WebGroupBarItem ID="InboxItem" runat="server" Text="Inbox" />
					<c1c:C1WebGroupBarItem ID="SentItem" runat="server" Text="Sent" />
				</c1c:C1WebGroupBarItemsContainer>
			</c1c:C1WebGroup>
			<c1c:C1WebGroup ID="NotesGroup" runat="server">
				<c1c:C1WebGroupBarButton ID="NotesButton" runat="server" Text="Notes" />
				<c1c:C1WebGroupBarItemsContainer ID="NotesItems" runat="server">
					<c1c:C1WebGroupBarItem ID="TodayItem" runat="server" Text="Today" />
					<c1c:C1WebGroupBarItem ID="ArchiveItem" runat="server" Text="Archive" />
				</c1c:C1WebGroupBarItemsContainer>
			</c1c:C1WebGroup>
		</c1c:C1WebGroupBar>
	</form>
</body>
</html>

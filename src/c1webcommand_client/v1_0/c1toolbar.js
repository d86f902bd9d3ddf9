// Client script of C1WebToolBar and C1WebGroupBar: the hover and pressed looks of the buttons,
// toggle buttons and toggle groups, groups that expand and collapse, links and postbacks.

// The look of a control at rest: its own style, with the selected style while it is pushed.
function c1c_tb_look(el, css)
{
	if (el.c1c_plain == null)
		el.c1c_plain = el.hasAttribute("c1c_prev_state_style") ?
			el.getAttribute("c1c_prev_state_style") + "cursor:default;" : el.style.cssText;
	var rest = c1c_tbbtn_pushed(el) ? el.getAttribute("SelectedStyle") : "";
	el.style.cssText = el.c1c_plain + ";" + rest + ";" + (css || "");
}

function c1c_tbctrl_onmouseover(event, el) { c1c_tb_look(el, el.getAttribute("HoverStyle")); }
function c1c_tbctrl_onmouseout(event, el) { c1c_tb_look(el, ""); }
function c1c_tbctrl_onmousedown(event, el) { c1c_tb_look(el, el.getAttribute("SelectedStyle")); }
function c1c_tbctrl_onmouseup(event, el) { c1c_tb_look(el, ""); }

function c1c_tbbtn_field(button)
{
	var name = button.getAttribute("StateFieldName");
	return name ? document.getElementById(name) : null;
}

function c1c_tbbtn_pushed(button)
{
	var field = c1c_tbbtn_field(button);
	return button.getAttribute("IsToggle") == "true" && field != null && field.value == "IsPushed=true";
}

// Shows the image given, or the button's own image where none is given.
function c1c_tbbtn_image(button, url)
{
	var img = document.getElementById(button.getAttribute("imageID"));
	if (!img)
		return;
	if (button.c1c_img == null)
		button.c1c_img = button.hasAttribute("c1c_prev_state_img_url") ?
			button.getAttribute("c1c_prev_state_img_url") : img.getAttribute("src");
	if (!url && c1c_tbbtn_pushed(button))
		url = button.getAttribute("selectedImageURL");
	img.setAttribute("src", url || button.c1c_img);
}

function c1c_tbbtn_onmouseover(event, button)
{
	c1c_tbctrl_onmouseover(event, button);
	c1c_tbbtn_image(button, button.getAttribute("hoverImageURL"));
}

function c1c_tbbtn_onmouseout(event, button)
{
	c1c_tbctrl_onmouseout(event, button);
	c1c_tbbtn_image(button, null);
}

function c1c_tbbtn_onmousedown(event, button)
{
	c1c_tbctrl_onmousedown(event, button);
	c1c_tbbtn_image(button, button.getAttribute("selectedImageURL"));
}

function c1c_tbbtn_onmouseup(event, button)
{
	if (button.getAttribute("IsToggle") == "true")
	{
		var pushed = !c1c_tbbtn_pushed(button);
		c1c_tbbtn_set_pushed(button, pushed);
		var container = document.getElementById(button.getAttribute("ownerContainer"));
		if (pushed && container && container.getAttribute("isToggleGroup") == "true")
		{
			var ids = (container.getAttribute("childButtonListID") || "").split(";");
			for (var i = 0; i < ids.length; i++)
			{
				var other = document.getElementById(ids[i]);
				if (other && other != button && c1c_tbbtn_pushed(other))
					c1c_tbbtn_set_pushed(other, false);
			}
		}
	}
	c1c_tbctrl_onmouseup(event, button);
	c1c_tbbtn_image(button, null);
	c1c_tb_click(button);
}

function c1c_tbbtn_set_pushed(button, pushed)
{
	var field = c1c_tbbtn_field(button);
	if (field)
		field.value = "IsPushed=" + pushed;
	c1c_tb_look(button, "");
	c1c_tbbtn_image(button, null);
}

// A control with a link goes there; one with a server Click handler posts back.
function c1c_tb_click(el)
{
	var link = el.getAttribute("LinkUrl");
	if (link)
		window.location.href = link;
	else if (el.getAttribute("clickPostBack") == "true")
		__doPostBack(el.id, "");
}

function c1c_grbarbtn_expand(button, expanded)
{
	var container = document.getElementById(button.getAttribute("itemsContainerID"));
	if (!container)
		return;
	container.style.display = expanded ? "" : "none";
	var field = document.getElementById(container.getAttribute("StateFieldName"));
	if (field)
		field.value = "IsExpanded=" + expanded;
}

function c1c_grbarbtn_onmouseup(event, button)
{
	var container = document.getElementById(button.getAttribute("itemsContainerID"));
	var expanded = container != null && container.style.display == "none";
	c1c_grbarbtn_expand(button, expanded);
	var bar = document.getElementById(button.getAttribute("ownerGroupBarID"));
	if (expanded && bar && bar.getAttribute("isSingleExpanded") == "true")
	{
		var ids = (bar.getAttribute("groupButtonListID") || "").split(";");
		for (var i = 0; i < ids.length; i++)
		{
			var other = document.getElementById(ids[i]);
			if (other && other != button)
				c1c_grbarbtn_expand(other, false);
		}
	}
	c1c_tbctrl_onmouseup(event, button);
	c1c_tb_click(button);
}

// Client script of C1WebMenu and C1SubMenu: the selected look of an item, submenus that open on
// hover beside their item, and that close on a click on an item or outside the menus.

// "name:value;" pairs of script style names (backgroundColor, className, ...) applied to an element.
function c1c_apply_styles(el, text)
{
	var pairs = (text || "").split(";");
	for (var i = 0; i < pairs.length; i++)
	{
		var p = pairs[i].indexOf(":");
		if (p <= 0)
			continue;
		var name = pairs[i].substring(0, p), value = pairs[i].substring(p + 1);
		if (name == "className")
			el.className = value;
		else
			el.style[name] = value;
	}
}

function c1c_onmouseover(event, item)
{
	var menu = item.parentNode;
	if (!item.c1c_saved)
		item.c1c_saved = [item.style.cssText, item.className];
	c1c_apply_styles(item, menu.getAttribute("c1_sel_item_styles"));
	c1c_apply_styles(item, item.getAttribute("c1_sel_item_styles"));
	c1c_set_image(item, item.getAttribute("c1_img_sel_src"));
	window.status = item.getAttribute("c1_status") || "";

	var id = item.getAttribute("c1_submenu_id");
	var sub = id ? document.getElementById(id) : null;
	if (menu.c1c_open != sub)
		c1c_close(menu);
	if (sub && item.getAttribute("c1_submenu_open") == "over")
		c1c_open(menu, item, sub);
}

function c1c_onmouseout(event, item)
{
	if (item.c1c_saved)
	{
		item.style.cssText = item.c1c_saved[0];
		item.className = item.c1c_saved[1];
		item.c1c_saved = null;
	}
	c1c_set_image(item, item.getAttribute("c1_img_src"));
	window.status = "";
}

// A click on an item with no link and no postback closes the menus.
function c1c_onmousedown(event, item)
{
	c1c_close_all();
}

// A click outside the menus and their submenus closes the menus.
function c1c_doc_onmousedown(event)
{
	var target = event.target;
	if (!(target && target.closest && target.closest("[c1_sel_item_styles]")))
		c1c_close_all();
}

function c1c_set_image(item, src)
{
	var img = item.getElementsByTagName("img")[0];
	if (img && src && item.getAttribute("c1_img_src") && item.getAttribute("c1_img_sel_src"))
		img.src = src;
}

// Shows the submenu below the item of a horizontal menu, at its right otherwise.
function c1c_open(menu, item, sub)
{
	var r = item.getBoundingClientRect();
	var horz = menu.getAttribute("c1_horz") == "true";
	sub.style.position = "absolute";
	sub.style.left = (horz ? r.left : r.right) + window.pageXOffset + "px";
	sub.style.top = (horz ? r.bottom : r.top) + window.pageYOffset + "px";
	if (sub.style.display == "none")
	{
		sub.style.display = "block";
		sub.c1c_display_none = true;
	}
	sub.style.visibility = "visible";
	menu.c1c_open = sub;
}

// Hides the submenu opened from this menu, and those opened from it.
function c1c_close(menu)
{
	var sub = menu.c1c_open;
	if (!sub)
		return;
	c1c_close(sub);
	sub.style.visibility = "hidden";
	if (sub.c1c_display_none)
		sub.style.display = "none";
	menu.c1c_open = null;
}

function c1c_close_all()
{
	var items = document.querySelectorAll("[c1_submenu_id]");
	for (var i = 0; i < items.length; i++)
		c1c_close(items[i].parentNode);
}

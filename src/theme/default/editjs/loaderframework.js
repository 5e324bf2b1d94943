// The tab frame's script that the edit frames link from theme/default/editjs/ (Shipping/Edit,
// CompanysEdit, ExchangesUnitEdit, SeaeOrderEdit, SeaeOrderListBSGenlegEdit, ZenmerioInfo/SeaImportEdit,
// ZenmerioInfoLCL/SeaImportLCLEdit, BrinolorInfo/BrinolorEdit, CRM/CRMClientEdit), which the first commit
// lacks. A frame writes a left menu (<ul id="nav"><li id="nav<GID>" onclick="selectmainMenu(this)">),
// each entry's tree as root<GID without dashes>=[{text, value, ChildNodes}] (value: a CreateTab call),
// an empty tab bar (<ul id="tags">) and content box (<div id="dvContent">), then calls CreateTab for
// its first tab.
//   CreateTab(title, kind, url): opens url in a tab of its own, or shows (and reloads) the tab of that
//     title. A url written from the site's root ('shipping/SeaExportInfo.aspx') is taken from there
//     (the server finds a folder whatever its case); one starting with ../ or / is taken from the
//     frame's folder.
//   selectmainMenu(li): shows the tree of the left menu's entry li, its nodes as links.
function CreateTab(title, kind, url) {
    var tags = document.getElementById("tags"), content = document.getElementById("dvContent");
    if (!/^(\.\.\/|\/|[a-z]+:)/i.test(url)) url = "../" + url;
    var tabs = tags.getElementsByTagName("li"), tab = null;
    for (var i = 0; i < tabs.length; i++) if (tabs[i].getAttribute("data-title") === title) tab = tabs[i];
    if (!tab) {
        tab = document.createElement("li");
        tab.setAttribute("data-title", title);
        tab.style.display = "inline";
        tab.style.padding = "2px 8px";
        tab.style.cursor = "pointer";
        tab.appendChild(document.createTextNode(title));
        tab.frame = document.createElement("iframe");
        tab.frame.style.width = "100%";
        tab.frame.style.height = "640px";
        tab.frame.style.border = "0";
        tab.onclick = function () { ShowTab(this); };
        tags.appendChild(tab);
        content.appendChild(tab.frame);
    }
    tab.frame.src = url;
    ShowTab(tab);
    return tab;
}

function ShowTab(tab) {
    var tabs = document.getElementById("tags").getElementsByTagName("li");
    for (var i = 0; i < tabs.length; i++) {
        tabs[i].style.fontWeight = tabs[i] === tab ? "bold" : "normal";
        tabs[i].frame.style.display = tabs[i] === tab ? "" : "none";
    }
}

function selectmainMenu(li) {
    var gid = li.id.substring(3), nodes = window["root" + gid.replace(/-/g, "")] || [];
    var box = document.getElementById("tree" + gid) || document.getElementById("tree");
    box.innerHTML = "";
    box.appendChild(TreeList(nodes));
}

function TreeList(nodes) {
    var ul = document.createElement("ul");
    for (var i = 0; i < nodes.length; i++) {
        var item = document.createElement("li"), link = document.createElement("a");
        link.href = "javascript:void(0);";
        link.appendChild(document.createTextNode(nodes[i].text));
        if (/^CreateTab\(/.test(nodes[i].value)) link.onclick = new Function(nodes[i].value + " return false;");
        item.appendChild(link);
        if (nodes[i].ChildNodes instanceof Array) item.appendChild(TreeList(nodes[i].ChildNodes));
        ul.appendChild(item);
    }
    return ul;
}

// The frame's tree is shown for its first menu entry once the page has loaded.
window.addEventListener("load", function () {
    var first = document.getElementById("nav") && document.getElementById("nav").getElementsByTagName("li")[0];
    if (first) selectmainMenu(first);
});

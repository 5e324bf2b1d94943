// The part of the pages' own script that every WebForms page shares (the first commit has no client
// script): a grid source's rows (dhtmlx XML <rows><row id><cell>, or {rows:[{id,data:[]}]}) into a
// plain table, the chosen rows' ids into the hidden field that the code-behind reads, and the rows of
// an edited table for the JSON that the code-behind deserializes. A page adds only its own few lines:
//   Grid.load("tbGrid", "XxxGridSource.aspx?handle=list", "hid_id");
//   document.getElementById("recvContainer").value = JSON.stringify(Grid.json("tbGrid", ["GID", "NAME"]));
// A selected row is shown as selected (the only style these pages add).
document.head.appendChild(document.createElement("style")).textContent = "tr.selected { background: #cce5ff; }";
// A control that the code-behind disables (Disabled = true on a div, img or span, which a browser doesn't
// stop) takes no click, nor does what it holds; controls left enabled act as they did.
document.addEventListener("click", function (e) {
    for (var el = e.target; el && el.hasAttribute; el = el.parentNode)
        if (el.hasAttribute("disabled")) { e.preventDefault(); e.stopImmediatePropagation(); return; }
}, true);
var Grid = {
    // What a grid source wrote ahead of its page's own markup, trimmed.
    head: function (text) {
        var cut = text.search(/<!DOCTYPE/i);
        return (cut >= 0 ? text.substring(0, cut) : text).replace(/^\s+|\s+$/g, "");
    },

    // What a grid source wrote ahead of its page's own markup, as [{id, data:[...]}].
    parse: function (text) {
        text = Grid.head(text);
        if (/^-?\d*$/.test(text)) return []; // "", or a bare number (-3...) that a grid source answers for no rows
        if (text.charAt(0) === "<") {
            var xml = new DOMParser().parseFromString(text, "text/xml"), rows = [];
            var list = xml.getElementsByTagName("row");
            for (var i = 0; i < list.length; i++) {
                var cells = list[i].getElementsByTagName("cell"), data = [];
                for (var j = 0; j < cells.length; j++) data.push(cells[j].textContent);
                rows.push({ id: list[i].getAttribute("id"), data: data });
            }
            return rows;
        }
        var value = new Function("return (" + text + ");")();
        return value && value.rows ? value.rows : (value instanceof Array ? value : [value]);
    },

    // Loads url's rows into the table; a click on a row selects it (Ctrl adds to the selection)
    // and puts the selected rows' ids, comma-separated, into the hidden field hiddenId. done gets the
    // rows and the answer's text; parse, where given, reads the rows instead of Grid.parse.
    load: function (tableId, url, hiddenId, done, parse) {
        var req = new XMLHttpRequest();
        req.open("GET", url + (url.indexOf("?") >= 0 ? "&" : "?") + "_=" + new Date().getTime(), true);
        req.onreadystatechange = function () {
            if (req.readyState !== 4) return;
            var rows = (parse || Grid.parse)(req.responseText);
            Grid.fill(tableId, rows, hiddenId);
            if (done) done(rows, req.responseText);
        };
        req.send(null);
    },

    fill: function (tableId, rows, hiddenId) {
        var table = document.getElementById(tableId), body = table.tBodies[0] || table.appendChild(document.createElement("tbody"));
        // Rows it had shown are replaced with none chosen, so their choice goes too; a first fill keeps
        // what the code-behind put into hiddenId.
        if (hiddenId && body.rows.length) document.getElementById(hiddenId).value = "";
        while (body.rows.length) body.deleteRow(0);
        for (var i = 0; i < rows.length; i++) {
            var tr = body.insertRow(-1);
            tr.setAttribute("data-id", rows[i].id);
            for (var j = 0; j < rows[i].data.length; j++) tr.insertCell(-1).innerHTML = rows[i].data[j] === null ? "" : rows[i].data[j];
            tr.onclick = function (e) {
                if (!(e || window.event).ctrlKey) {
                    for (var k = 0; k < body.rows.length; k++) body.rows[k].className = "";
                }
                this.className = this.className === "selected" ? "" : "selected";
                if (hiddenId) document.getElementById(hiddenId).value = Grid.selected(tableId).join(",");
            };
        }
    },

    selected: function (tableId) {
        var ids = [], rows = document.getElementById(tableId).getElementsByTagName("tr");
        for (var i = 0; i < rows.length; i++) if (rows[i].className === "selected") ids.push(rows[i].getAttribute("data-id"));
        return ids;
    },

    // Appends a row of text boxes, one a name, for a new line of an edited grid.
    addRow: function (tableId, names) {
        var table = document.getElementById(tableId), body = table.tBodies[0] || table.appendChild(document.createElement("tbody"));
        var tr = body.insertRow(-1);
        for (var i = 0; i < names.length; i++) tr.insertCell(-1).innerHTML = "<input type=\"text\" name=\"" + names[i] + "\" title=\"" + names[i] + "\" />";
        return tr;
    },

    // The table's rows as objects named by names, column by column: a cell's input value where it has
    // one, else its text; the row's id under "id" where the row came from a grid source.
    json: function (tableId, names) {
        var list = [], rows = document.getElementById(tableId).getElementsByTagName("tr");
        for (var i = 0; i < rows.length; i++) {
            if (rows[i].parentNode.tagName === "THEAD" || rows[i].cells[0].tagName === "TH") continue;
            var item = {}, id = rows[i].getAttribute("data-id");
            if (id) item.id = id;
            for (var j = 0; j < names.length && j < rows[i].cells.length; j++) {
                var input = rows[i].cells[j].getElementsByTagName("input")[0] || rows[i].cells[j].getElementsByTagName("select")[0];
                item[names[j]] = input ? input.value : rows[i].cells[j].textContent;
            }
            list.push(item);
        }
        return list;
    }
};

// A combo of the pages (what the code-behind's initComboX() starts): a labelled text box with a
// datalist of the choices that its adapter or grid source answers for what is typed (dhtmlx combo
// XML <complete><option value>text</option></complete>, sent ?mask=typed&pos=0), written beside the
// hidden field hd_comboX; the chosen option's value (or the text typed) goes into hd_comboX as the
// user chooses, so it is there when the form is sent. Combo.init("OP", "../FeeCodes/OPAdapter.aspx?userID=1")
var Combo = {
    init: function (name, url, hiddenId) {
        var hidden = document.getElementById(hiddenId || "hd_combo" + name);
        if (!hidden || document.getElementById("combo_" + name)) return;
        var box = document.createElement("span"), list = "list_" + name;
        box.innerHTML = "<label for=\"combo_" + name + "\">" + name + "</label> <input type=\"text\" id=\"combo_" + name +
            "\" list=\"" + list + "\" autocomplete=\"off\" /><datalist id=\"" + list + "\"></datalist>";
        hidden.parentNode.insertBefore(box, hidden);
        var input = document.getElementById("combo_" + name), options = document.getElementById(list), asked = null;
        input.value = hidden.value;
        var fetch = function () {
            var where = typeof url === "function" ? url() : url; // a url made when asked (the voyages of the vessel chosen now)
            if (asked === where + input.value) return;
            asked = where + input.value;
            Combo.ask(where, input.value, function (found) {
                options.innerHTML = "";
                found.forEach(function (o) {
                    var opt = document.createElement("option");
                    opt.value = o.text === "" ? o.value : o.text;
                    opt.setAttribute("data-value", o.value);
                    options.appendChild(opt);
                });
            });
        };
        input.onfocus = fetch;
        input.oninput = function () {
            hidden.value = Combo.valueOf(options, input.value);
            fetch();
        };
        input.onchange = input.oninput;
    },

    // Asks the adapter url for the options of what is typed (?mask=typed&pos=0, all where nothing is) and hands them to done.
    ask: function (url, typed, done) {
        var req = new XMLHttpRequest();
        req.open("GET", url + (url.indexOf("?") >= 0 ? "&" : "?") + "mask=" + encodeURIComponent(typed || "%") + "&pos=0", true);
        req.onreadystatechange = function () { if (req.readyState === 4) done(Combo.options(req.responseText)); };
        req.send(null);
    },

    // The adapter's options as [{value, text}], from its combo XML or a grid source's rows.
    options: function (text) {
        var cut = text.search(/<!DOCTYPE/i), xml, list, out = [];
        text = (cut >= 0 ? text.substring(0, cut) : text).replace(/^\s+|\s+$/g, "");
        if (text.indexOf("<complete") < 0) {
            return Grid.parse(text).map(function (r) { return { value: r.data[0], text: r.data[1] === undefined ? r.data[0] : r.data[1] }; });
        }
        xml = new DOMParser().parseFromString(text.replace(/^<\?xml[^>]*>/, ""), "text/xml");
        list = xml.getElementsByTagName("option");
        for (var i = 0; i < list.length; i++) if (list[i].getAttribute("value") !== "" || list[i].textContent !== "")
            out.push({ value: list[i].getAttribute("value"), text: list[i].textContent });
        return out;
    },

    // The value of the option whose text (or value) is typed; the typed text where none is.
    valueOf: function (options, typed) {
        for (var i = 0; i < options.options.length; i++)
            if (options.options[i].value === typed) return options.options[i].getAttribute("data-value");
        return typed;
    }
};

// --- a grid source's text answer; combos that keep a name ---
// Sends url (a grid source's handle) and answers its text ahead of the page's own markup, trimmed:
// the code's message, or "" where it has none. if (Grid.text("XGridSource.aspx?handle=isdel&gids=" + id)) ...
Grid.text = function (url) {
    var req = new XMLHttpRequest();
    req.open("GET", url + (url.indexOf("?") >= 0 ? "&" : "?") + "_=" + new Date().getTime(), false);
    req.send(null);
    return Grid.head(req.responseText);
};
// A combo whose options read "code | name" where the form keeps the name (a client's short name, a
// salesman's shown name): Combo.init, and the part after " | " into hd_comboX (or hiddenId).
Combo.initName = function (name, url, hiddenId) {
    Combo.init(name, url, hiddenId);
    return Combo.keepsName(name, hiddenId);
};
// The started combo X writes the name part of its text, as it is typed and as a choice is confirmed.
Combo.keepsName = function (name, hiddenId) {
    var input = document.getElementById("combo_" + name), hidden = document.getElementById(hiddenId || "hd_combo" + name);
    if (!input || input.named) return input;
    var write = input.oninput;
    input.named = true;
    input.oninput = input.onchange = function () {
        write();
        hidden.value = input.value.replace(/^.* \| /, "");
    };
    return input;
};
// A combo whose choices no code names (a day, a cut-off typed freely): a labelled text box whose
// text goes into hd_comboX (or hiddenId).
Combo.plain = function (name, hiddenId) {
    var hidden = document.getElementById(hiddenId || "hd_combo" + name);
    if (!hidden || document.getElementById("combo_" + name)) return;
    var box = document.createElement("span");
    box.innerHTML = "<label for=\"combo_" + name + "\">" + name + "</label> <input type=\"text\" id=\"combo_" + name + "\" />";
    hidden.parentNode.insertBefore(box, hidden);
    var input = document.getElementById("combo_" + name);
    input.value = hidden.value;
    input.oninput = function () { hidden.value = input.value; };
};

// --- edited grids' rollback and choices; selects filled from adapters ---
// An edited grid's rollback: each selected row's cells get back what the grid source reads from the
// database for it (?read=recover&gid=id answers "id,value1,value2,..." in the table's column order).
Grid.recover = function (tableId, url, read) {
    var rows = document.getElementById(tableId).getElementsByTagName("tr");
    for (var i = 0; i < rows.length; i++) {
        if (rows[i].className !== "selected") continue;
        var req = new XMLHttpRequest();
        req.open("GET", url + "?read=" + read + "&gid=" + encodeURIComponent(rows[i].getAttribute("data-id")), false);
        req.send(null);
        var values = Grid.head(req.responseText).split(",");
        if (values.length < 2) continue;
        for (var j = 1; j < values.length && j - 1 < rows[i].cells.length; j++) {
            var cell = rows[i].cells[j - 1], input = cell.getElementsByTagName("input")[0] || cell.getElementsByTagName("select")[0];
            if (input) input.value = values[j]; else cell.textContent = values[j];
        }
    }
};
// A grid source's dhtmlx XML whose cells carry their editor's choices (<cell xmlcontent="1">value<option
// value="v">text</option>...</cell>): loaded as Grid.load does, each such cell then a select of its
// options set to the cell's own value, so an edited grid (Grid.json) sends the chosen value.
Grid.loadChoices = function (tableId, url, hiddenId, done) {
    Grid.load(tableId, url, hiddenId, function (rows, text) {
        text = Grid.head(text);
        var list = text.charAt(0) === "<" ? new DOMParser().parseFromString(text, "text/xml").getElementsByTagName("row") : [];
        var trs = document.getElementById(tableId).tBodies[0].rows;
        for (var i = 0; i < list.length && i < trs.length; i++) {
            var cells = list[i].getElementsByTagName("cell");
            for (var j = 0; j < cells.length && j < trs[i].cells.length; j++) {
                var options = cells[j].getElementsByTagName("option"), value = "", select = document.createElement("select");
                if (!options.length) continue;
                for (var k = 0; k < cells[j].childNodes.length; k++) if (cells[j].childNodes[k].nodeType === 3) value += cells[j].childNodes[k].nodeValue;
                for (var k = 0; k < options.length; k++) select.options.add(new Option(options[k].textContent, options[k].getAttribute("value")));
                select.value = value.replace(/^\s+|\s+$/g, "");
                trs[i].cells[j].innerHTML = "";
                trs[i].cells[j].appendChild(select);
            }
        }
        if (done) done(rows);
    });
};
// A form's own text box for a combo (comboX, which its enter() copies into hd_comboX) offered the
// choices of the adapter that the code names for X, as the form keeps them: an option's name part (the
// text after "CODE | "), or its value where byValue. Combo.offer("comboCOUNTRY", "../FeeCodes/COUNTRYIDAdapter.aspx")
Combo.offer = function (inputId, url, byValue) {
    var input = document.getElementById(inputId), list = document.createElement("datalist");
    if (!input || input.getAttribute("list")) return;
    list.id = inputId + "_list";
    input.parentNode.insertBefore(list, input.nextSibling);
    input.setAttribute("list", list.id);
    input.setAttribute("autocomplete", "off");
    var ask = function () {
        Combo.ask(url, input.value, function (found) {
            list.innerHTML = "";
            found.forEach(function (o) {
                var opt = document.createElement("option");
                opt.value = byValue ? o.value : (o.text || o.value).replace(/^.* \| /, "");
                if (opt.value) list.appendChild(opt);
            });
        });
    };
    input.onfocus = ask;
    input.oninput = ask;
};
// A select of the customers that WebCrmClientAdapter offers (the company's own and shared clients),
// each valued by its short name, after an empty choice.
Combo.customers = function (selectId) { Combo.select(selectId, "../FeeCodes/WebCrmClientAdapter.aspx"); };
// A select's choices: an adapter's names after an empty choice that sends nothing (each valued by its name, a code before " | " cut off).
Combo.select = function (selectId, url) {
    Combo.ask(url, "", function (found) {
        var s = document.getElementById(selectId);
        s.options.length = 0; s.options.add(new Option("", ""));
        found.forEach(function (o) { s.options.add(new Option(o.text || o.value, (o.text || o.value).replace(/^.* \| /, ""))); });
    });
};
// The fee pickers' search selects, each after an empty choice that sends nothing, valued as their grid
// sources read them: sel_vessel (TCodeVesselAdapter), sel_voyno (the chosen vessel's voyages,
// TCodeVoynoAdapter), sel_feename (FeeCodeService) and ddlOP (OPAdapter, where the page has it) by name;
// sel_bstype (bty 1-9), sel_feetype (fty 1 收, 2 付) and sel_currency (cur 1 RMB, 2 USD) by number.
// Combo.feeSearch: the client, the bill number and these selects as the JSON sent as search and fsearch.
Combo.feeSelects = function () {
    var vsids = {}, fill = function (id, pairs) {
        var s = document.getElementById(id);
        if (!s) return;
        s.options.length = 0;
        s.options.add(new Option("", ""));
        pairs.forEach(function (p) { s.options.add(new Option(p[1], p[0])); });
    };
    fill("sel_bstype", [["1", "海运出口"], ["2", "海运进口"], ["3", "空运出口"], ["4", "空运进口"], ["5", "陆运托运"], ["6", "仓储费"], ["7", "仓储入库"], ["8", "仓储出库"], ["9", "陆运派车"]]);
    fill("sel_feetype", [["1", "收"], ["2", "付"]]);
    fill("sel_currency", [["1", "RMB"], ["2", "USD"]]);
    fill("sel_voyno", []);
    Combo.select("sel_feename", "../FeeCodes/FeeCodeService.aspx");
    if (document.getElementById("ddlOP")) Combo.select("ddlOP", "../FeeCodes/OPAdapter.aspx?rName=&userID=" + encodeURIComponent(document.getElementById("hdUserID").value));
    Combo.ask("../FeeCodes/TCodeVesselAdapter.aspx", "", function (found) {
        found.forEach(function (o) { vsids[o.text] = o.value; });
        fill("sel_vessel", found.filter(function (o) { return o.text !== ""; }).map(function (o) { return [o.text, o.text]; }));
    });
    document.getElementById("sel_vessel").onchange = function () {
        if (this.value === "") return fill("sel_voyno", []);
        Combo.select("sel_voyno", "../FeeCodes/TCodeVoynoAdapter.aspx?strVESSEL=" + encodeURIComponent(vsids[this.value]));
    };
};
Combo.feeSearch = function (cus, bno) {
    var v = function (id) { var e = document.getElementById(id); return e ? e.value : ""; };
    return JSON.stringify({ cus: cus, bno: bno, ves: v("sel_vessel"), voy: v("sel_voyno"), fnm: v("sel_feename"), bty: v("sel_bstype"),
        fty: v("sel_feetype"), cur: v("sel_currency"), op: v("ddlOP") });
};

// --- settlements, applications and invoices ---
// The prepayments a settlement uses (its btAccess): the customer's prepayments from the settlement
// pages' DoPayApplicationSettlementGridSource.aspx (read=init; its rows end with the balance), each
// with a text box added for the amount this settlement uses of it; and those rows as the JSON that
// the code-behind reads from recvContainer_2: {"prepays":[{"GID","CUSTOMERNAME","BILLNO","CURRENCY",
// "AMOUNT","DOAMOUNT2" (the balance),"DOAMOUNT" (used now),"ISFINISH" (1 when the balance is used up)}]}.
var Prepay = {
    load: function (tableId, query) {
        Grid.load(tableId, "DoPayApplicationSettlementGridSource.aspx?read=init&" + query, null, function () {
            var rows = document.getElementById(tableId).tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) rows[i].insertCell(-1).innerHTML = "<input type=\"text\" title=\"DOAMOUNT\" />";
        });
    },
    json: function (tableId) {
        var list = Grid.json(tableId, ["", "CUSTOMERNAME", "BILLNO", "CREATETIME", "CURRENCY", "EXCHANGERATE", "AMOUNT", "DOAMOUNT2", "DOAMOUNT"]), prepays = [];
        for (var i = 0; i < list.length; i++) {
            var p = list[i], used = parseFloat(p.DOAMOUNT) || 0;
            if (used === 0) continue;
            prepays.push({ GID: p.id, CUSTOMERNAME: p.CUSTOMERNAME, BILLNO: p.BILLNO, CURRENCY: p.CURRENCY, AMOUNT: p.AMOUNT, DOAMOUNT2: p.DOAMOUNT2,
                DOAMOUNT: String(used), ISFINISH: used === parseFloat(p.DOAMOUNT2) ? "1" : "0" });
        }
        return JSON.stringify({ prepays: prepays });
    }
};

// An application's totals (its amounts and what is unsettled of them), its bills and, on a bill click,
// the fees of that bill that it holds, into the tables total, bills and fees (a bill's id in hid_bsno):
// a pay application's (pay true) from PayAppAuditGridSource payapptotal, PayApplicationGridSource
// payapporderlist and SettlementGridSource payauditfeelist; a receivable one's from RecvAppAuditGridSource
// recvapptotal and RecvSettleApplicationGridSource recvapporderlist and recvappfeelist.
function showApplication(pay, id, billno) {
    var t = ((Grid.parse(Grid.text(pay ? "PayAppAuditGridSource.aspx?handle=payapptotal&payappid=" + id
        : "RecvAppAuditGridSource.aspx?handle=recvapptotal&recvappid=" + id))[0] || {}).total || [])[0];
    Grid.fill("total", t ? [{ id: t.id, data: [t.rmb, t.usd, t.rmbsettle, t.usdsettle] }] : []);
    Grid.fill("fees", []);
    Grid.load("bills", (pay ? "PayApplicationGridSource.aspx?handle=payapporderlist" : "RecvSettleApplicationGridSource.aspx?handle=recvapporderlist")
        + "&billno=" + encodeURIComponent(billno), "hid_bsno");
    document.getElementById("bills").onclick = function () {
        setTimeout(function () {
            var bsno = document.getElementById("hid_bsno").value;
            Grid.load("fees", pay ? "SettlementGridSource.aspx?handle=payauditfeelist&bsno=" + encodeURIComponent(bsno.split(",")[0])
                + "&fsearch=" + encodeURIComponent(JSON.stringify({ billno: billno }))
                : "RecvSettleApplicationGridSource.aspx?handle=recvappfeelist&billno=" + encodeURIComponent(billno) + "&bsno=" + encodeURIComponent(bsno));
        }, 0);
    };
}

// The exchange rates that the fee pickers send to their settlement, application and invoice screens
// (uex, rex): the latest common US dollar rate of FeeCodes/ExchangeRateList (RMB a dollar) into
// h_exusdtormb, and its inverse into h_exrmbtousd. With no rate entered they stay empty (sent as 0).
function fillRates() {
    var rows = Grid.parse(Grid.text("../FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelist")), rate = 0;
    for (var i = rows.length - 1; i >= 0; i--) {
        var d = rows[i].data;
        if (String(d[1]).toUpperCase() === "USD" && parseFloat(d[3]) > 0 && (rate === 0 || d[4] === "common")) rate = parseFloat(d[3]);
    }
    if (rate === 0) return;
    document.getElementById("h_exusdtormb").value = String(rate);
    document.getElementById("h_exrmbtousd").value = String(Math.round(10000 / rate) / 10000);
}

// The currency that a settlement or application picker sends (DoPaySettlement, DoApplication,
// DoRecvApplication): RMB (1), USD (2), or both kept apart (3) when both ck_rmb and ck_usd are ticked.
function settleCurrency() {
    var rmb = document.getElementById("ck_rmb").checked, usd = document.getElementById("ck_usd").checked;
    return rmb && usd ? "3" : usd ? "2" : "1";
}

// The fee pickers' post answers (their grid sources' GetPostResult codes) as the user's message.
function postNotice(text) {
    var notices = { "-1": "所选费用的客户不同", "-2": "所选费用的币别不同", "-3": "所选费用超过最大行数", "-4": "没有选中的费用（请先选择业务和费用）" };
    return notices[text.replace(/\s/g, "")] || text;
}

// The "Customer" button of the settlement lists: the clients' short names (the name their searches
// take, ParameterSet/ATClientSetGridSource read=view) as the choices of their customer select.
function fillCustomers(selectId) {
    var select = document.getElementById(selectId), chosen = select.value, req = new XMLHttpRequest();
    req.open("GET", "../ParameterSet/ATClientSetGridSource.aspx?read=view&showcount=0", false);
    req.send(null);
    var rows = Grid.parse(req.responseText);
    select.options.length = 0;
    select.options.add(new Option("", ""));
    for (var i = 0; i < rows.length; i++) select.options.add(new Option(rows[i].data[1], rows[i].data[1]));
    select.value = chosen;
}

// The settlement lists' print links: the print source of the report (Reports/ReportService.aspx,
// what the print program reads) for the list as searched (h_searchJson) and the chosen rows (their
// ids; the first one's number, the list's second column, as billno).
function printList(handle) {
    var rows = document.getElementById("grid").getElementsByTagName("tr"), ids = [], billno = "";
    for (var i = 0; i < rows.length; i++) if (rows[i].className === "selected") {
        ids.push(rows[i].getAttribute("data-id"));
        if (billno === "") billno = rows[i].cells[1].textContent;
    }
    window.open("../Reports/ReportService.aspx?handle=" + handle + "&billno=" + encodeURIComponent(billno) + "&gids=" + ids.join(",")
        + "&search=" + encodeURIComponent(document.getElementById("h_searchJson").value));
}

// --- grid sources whose cells list their choices ---
// Grid.loadRows is Grid.load for the grid sources whose cells list their choices after their value
// (<cell>20GP<option>...</option></cell>): a cell shows its first text, its value.
Grid.loadRows = function (tableId, url, hiddenId, done) {
    Grid.load(tableId, url, hiddenId, done, function (answer) {
        var text = Grid.head(answer), rows = [];
        if (text.charAt(0) === "<") {
            var list = new DOMParser().parseFromString(text, "text/xml").getElementsByTagName("row");
            for (var i = 0; i < list.length; i++) {
                var cells = list[i].getElementsByTagName("cell"), data = [];
                for (var j = 0; j < cells.length; j++) data.push(cells[j].firstChild && cells[j].firstChild.nodeType === 3 ? cells[j].firstChild.nodeValue : "");
                rows.push({ id: list[i].getAttribute("id"), data: data });
            }
        } else rows = Grid.parse(text);
        return rows;
    });
};

// --- combos in place of a form's selects ---
// Combo.at: a combo (Combo.init) put where the page's empty select ddlX stands for its field (the
// select and its label give way to the combo's labelled text box). Combo.name: the same, for a
// field that keeps the chosen option's name, the text after the adapter's "CODE | " (or the whole
// text), as a sea export bill keeps its OP, CUSTOMERNAME, VESSEL, PORTLOAD... by name.
Combo.at = function (name, url, hiddenId) {
    var hidden = document.getElementById(hiddenId || "hd_combo" + name), select = document.getElementById("ddl" + name);
    if (hidden && select && !document.getElementById("combo_" + name)) {
        select.parentNode.insertBefore(hidden, select);
        select.style.display = "none";
        var label = document.querySelector("label[for=ddl" + name + "]");
        if (label) label.style.display = "none";
    }
    Combo.init(name, url, hiddenId);
    return document.getElementById("combo_" + name);
};
Combo.name = function (name, url, hiddenId) {
    Combo.at(name, url, hiddenId);
    return Combo.keepsName(name, hiddenId);
};
// Combo.chosenId: the id (the option's value) of what combo X shows, asked of its adapter url where
// its list does not hold it yet (a bill opened with its vessel's name). Combo.voyages: the combo
// VOYNO over the voyages of the vessel chosen in combo VESSEL (its adapter asks them by the id).
Combo.chosenId = function (name, url) {
    var input = document.getElementById("combo_" + name), text = input ? input.value : "", options, i;
    if (text === "") return "";
    options = document.getElementById("list_" + name).options;
    for (i = 0; i < options.length; i++) if (options[i].value === text) return options[i].getAttribute("data-value");
    var req = new XMLHttpRequest();
    req.open("GET", url + (url.indexOf("?") >= 0 ? "&" : "?") + "mask=" + encodeURIComponent(text) + "&pos=0", false);
    req.send(null);
    options = Combo.options(req.responseText);
    for (i = 0; i < options.length; i++) if (options[i].text === text || options[i].value === text) return options[i].value;
    return "";
};
Combo.voyages = function (hiddenId) {
    return Combo.name("VOYNO", function () {
        return "../FeeCodes/TCodeVoynoAdapter.aspx?strVESSEL=" + encodeURIComponent(Combo.chosenId("VESSEL", "../FeeCodes/TCodeVesselAdapter.aspx"));
    }, hiddenId);
};

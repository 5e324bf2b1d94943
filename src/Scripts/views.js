// The plain MVC views' common part (the first commit has no views): posting to the controller's
// actions, a table of rows that a click chooses, and the form of one row. Each view names only its own
// actions and fields, e.g.
//   View.list("grid", "GetDataList", { condition: View.condition("search"), sort: "" }, "data");
//   View.post("Delete", { data: JSON.stringify(View.chosen("grid")[0]) }, function () { ... });
// A chosen row is shown as chosen (the only style these screens add).
document.head.appendChild(document.createElement("style")).textContent = "tr.selected { background: #cce5ff; }";
var View = {
    // POSTs the fields to the action (form-encoded); the answer's JSON to done, its message shown in #out.
    post: function (url, fields, done) {
        var req = new XMLHttpRequest(), body = [];
        for (var k in fields || {}) if (fields[k] !== undefined && fields[k] !== null) body.push(encodeURIComponent(k) + "=" + encodeURIComponent(fields[k]));
        req.open("POST", url, true);
        req.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
        req.onreadystatechange = function () {
            if (req.readyState !== 4) return;
            var answer = null;
            try { answer = JSON.parse(req.responseText); } catch (e) { }
            View.say(answer === null ? req.responseText : (answer.message || answer.Message || answer.msg || (answer.success === false || answer.Success === false ? "失败" : "")));
            if (answer !== null && done) done(answer);
        };
        req.send(body.join("&"));
    },

    say: function (text) {
        var out = document.getElementById("out");
        if (out) out.textContent = text === undefined ? "" : String(text);
    },

    // Loads an action's rows into the table; returns through done(rows).
    list: function (tableId, url, fields, done) {
        View.post(url, fields, function (answer) {
            var rows = View.found(answer);
            View.table(tableId, rows);
            if (done) done(rows, answer);
        });
    },

    // Rows (objects) into a table, a column a member; a click chooses a row (Ctrl adds to the choice; a click
    // into an edited cell of a chosen row leaves it chosen), a double click calls the table's onopen(row) where the view set one.
    table: function (tableId, rows) {
        var table = document.getElementById(tableId), cols = [], html = [];
        for (var c in rows[0] || {}) cols.push(c);
        table.rowsData = rows;
        html.push("<thead><tr><th>" + cols.join("</th><th>") + "</th></tr></thead><tbody>");
        for (var i = 0; i < rows.length; i++) {
            html.push("<tr data-index=\"" + i + "\">");
            for (var j = 0; j < cols.length; j++) html.push("<td>" + View.escape(View.text(rows[i][cols[j]])) + "</td>");
            html.push("</tr>");
        }
        table.innerHTML = html.join("") + "</tbody>";
        var trs = table.tBodies[0].rows;
        for (var r = 0; r < trs.length; r++) {
            trs[r].onclick = function (e) {
                e = e || window.event;
                if (e.target.isContentEditable && this.className === "selected") return;   // typing into a chosen row keeps it chosen
                if (!e.ctrlKey) for (var k = 0; k < trs.length; k++) if (trs[k] !== this) trs[k].className = "";
                this.className = this.className === "selected" ? "" : "selected";
            };
            trs[r].ondblclick = function () { if (table.onopen) table.onopen(rows[this.getAttribute("data-index")]); };
        }
    },

    // The chosen rows of a table, as the objects that it was filled with.
    chosen: function (tableId) {
        var table = document.getElementById(tableId), list = [];
        if (!table || !table.tBodies[0]) return list;
        for (var i = 0; i < table.tBodies[0].rows.length; i++)
            if (table.tBodies[0].rows[i].className === "selected") list.push(table.rowsData[i]);
        return list;
    },

    // The chosen rows, or an alert where none is chosen (returns null then).
    need: function (tableId) {
        var list = View.chosen(tableId);
        if (!list.length) { alert("请选择记录"); return null; }
        return list;
    },

    // A search box's labelled inputs as a condition: a text box named COL gives COL like '%value%',
    // one with data-op="=" (or a select) gives COL='value', data-op=">=" / "<=" compare; empty ones are left out.
    condition: function (boxId) {
        var parts = [], inputs = document.getElementById(boxId).querySelectorAll("input[name],select[name]");
        for (var i = 0; i < inputs.length; i++) {
            var v = inputs[i].value, op = inputs[i].getAttribute("data-op") || (inputs[i].tagName === "SELECT" ? "=" : "like");
            if (v === "" || inputs[i].type === "button") continue;
            v = v.replace(/'/g, "''");
            parts.push(inputs[i].name + (op === "like" ? " like '%" + v + "%'" : op + "'" + v + "'"));
        }
        return parts.join(" and ");
    },

    // A form of labelled text boxes, one a field, in the table fieldsId.
    form: function (fieldsId, names) {
        var table = document.getElementById(fieldsId);
        for (var i = 0; i < names.length; i++)
            table.insertRow(-1).innerHTML = "<td><label for=\"f_" + names[i] + "\">" + names[i] + "</label></td><td><input id=\"f_" + names[i] + "\" name=\"" + names[i] + "\" /></td>";
    },

    fill: function (fieldsId, data) {
        var inputs = document.getElementById(fieldsId).getElementsByTagName("input");
        for (var i = 0; i < inputs.length; i++) if (data && inputs[i].name in data) inputs[i].value = View.text(data[inputs[i].name]);
    },

    // The form's fields as an object (empty ones left out, as the model's defaults stand for them).
    read: function (fieldsId, keep) {
        var d = keep ? JSON.parse(JSON.stringify(keep)) : {}, inputs = document.getElementById(fieldsId).getElementsByTagName("input");
        for (var i = 0; i < inputs.length; i++) if (inputs[i].value !== "") d[inputs[i].name] = inputs[i].value; else if (keep) delete d[inputs[i].name];
        return d;
    },

    // A key's condition, as the controller's code builds it: View.key("GID", row.GID) gives GID='...'.
    key: function (column, value) {
        return column + "='" + String(value === null || value === undefined ? "" : value).replace(/'/g, "''") + "'";
    },
    // Keys' condition: View.keyIn("BSNO", ["a", "b"]) gives BSNO in ('a','b'); with none, 1=0 (no rows).
    keyIn: function (column, values) {
        return values.length ? column + " in (" + values.map(function (v) { return "'" + String(v).replace(/'/g, "''") + "'"; }).join(",") + ")" : "1=0";
    },

    query: function (name) {
        var m = new RegExp("[?&]" + name + "=([^&]*)").exec(location.search);
        return m ? decodeURIComponent(m[1].replace(/\+/g, " ")) : "";
    },

    // The condition that reloads an edit: its saved record by its key (column, from the record's member, column
    // where not given) once it has one, else the page address's (a new record's address has none).
    reopen: function (loaded, column, member) {
        var v = View.col(loaded, member || column);
        return v ? View.key(column, v) : View.query("condition");
    },

    text: function (v) { return v === null || v === undefined ? "" : typeof v === "object" ? JSON.stringify(v) : String(v); },
    escape: function (s) { return s.replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/>/g, "&gt;"); }
};

// --- chosen rows, pickers and editable tables ---
// The rows that an action works on are the chosen rows of the table last clicked (the list, a sub-list
// or an action's answer); an action's argument is its labelled input, else that column of the chosen row.
View.last = "";
document.addEventListener("click", function (e) {
    for (var t = e.target; t; t = t.parentNode) if (t.tagName === "TABLE" && t.rowsData) { View.last = t.id; return; }
});
// A row's column by name, in any case ("billno" finds BILLNO).
View.col = function (row, name) {
    for (var k in row || {}) if (k.toLowerCase() === name.toLowerCase()) return View.text(row[k]);
    return "";
};
// The rows' column joined by commas (quoted: 'a','b').
View.cols = function (rows, name, quoted) {
    var list = [];
    for (var i = 0; i < rows.length; i++) list.push(quoted ? "'" + View.col(rows[i], name).replace(/'/g, "''") + "'" : View.col(rows[i], name));
    return list.join(",");
};
View.val = function (id, row, name) {
    var e = document.getElementById(id);
    return e && e.value !== "" ? e.value : View.col(row, name);
};
// A file or printed answer in a new window: the fields posted by a form.
View.open = function (url, fields) {
    var f = document.createElement("form");
    f.method = "post"; f.action = url; f.target = "_blank";
    for (var k in fields) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = fields[k]; f.appendChild(i); }
    document.body.appendChild(f); f.submit(); document.body.removeChild(f);
};
// A field's picker: its choices listed in the table "result"; a double click on one fills the field
// (with the choice's column of the field's name, else its first ...name column, else its first column);
// also = { otherField: column } fills the fields that hold the choice's key (View.picker("DEPTNAME", url, {}, { DEPTID: "GID" }));
// a field that holds the key itself (also = { ACCGID: "GID" } for ACCGID) has the choice's name columns shown in #out.
View.picker = function (field, url, fields, also) {
    View.load("result", url, fields);
    document.getElementById("result").onopen = function (row) {
        var v = View.col(row, field), names = [];
        for (var k in row) if (/name$/i.test(k)) { if (v === "") v = View.text(row[k]); names.push(View.text(row[k])); }
        for (var c in row) { if (v === "") v = View.text(row[c]); break; }
        document.getElementById("f_" + field).value = v;
        for (var f in also || {}) document.getElementById("f_" + f).value = View.col(row, also[f]);
        if (also && field in also) View.say(field + ": " + names.join(" "));
    };
};
// A sub-list's cells chosen from a list: its choices in the table "result"; a double click on one puts
// its columns into the chosen row (map = { rowColumn: choiceColumn }).
View.pickCell = function (tableId, url, fields, map) {
    View.load("result", url, fields);
    document.getElementById("result").onopen = function (row) {
        var list = View.need(tableId); if (!list) return;
        for (var c in map) list[0][c] = View.col(row, map[c]);
        var rows = document.getElementById(tableId).rowsData;
        View.table(tableId, rows); View.editable(tableId);
        document.getElementById(tableId).tBodies[0].rows[rows.indexOf(list[0])].className = "selected";   // the row stays chosen for its next pick
    };
};
// A list's rows as a workbook (the shared export, CommMng/PubSys/ExportGrid), in a new window.
View.exportGrid = function (tableId, file) {
    var html = "<table>" + document.getElementById(tableId).innerHTML + "</table>";
    View.open("/CommMng/PubSys/ExportGrid", { ExportContent: btoa(unescape(encodeURIComponent(html))), ExportFile: file || "export.xls" });
};
// The print screen (CommMng/Print/Index) for a bill, in a new window.
View.print = function (type, billno) {
    window.open("/CommMng/Print/Index?type=" + encodeURIComponent(type) + "&billno=" + encodeURIComponent(billno || ""));
};
// A box's named inputs as an object, empty ones too (a report's condition of named values).
View.all = function (boxId) {
    var d = {}, inputs = document.getElementById(boxId).querySelectorAll("input[name],select[name]");
    for (var i = 0; i < inputs.length; i++) d[inputs[i].name] = inputs[i].value;
    return d;
};
// View.list, where a list's "查询成功" leaves the last action's message (a save's, a delete's) standing.
View.load = function (tableId, url, fields, done) {
    View.fetch(url, fields, function (answer) {
        var rows = View.found(answer);
        View.table(tableId, rows);
        if (done) done(rows, answer);
    });
};
// A sub-list edited in place: its cells typed into (each change goes into the row), rows added with the
// columns given, chosen rows taken out into the table's deleted list (what a save's delete body sends).
View.editable = function (tableId) {
    var t = document.getElementById(tableId), trs = t.tBodies[0] ? t.tBodies[0].rows : [], cols = [];
    t.deleted = t.deleted || [];
    for (var c in (t.rowsData || [])[0] || {}) cols.push(c);
    for (var i = 0; i < trs.length; i++)
        for (var j = 0; j < trs[i].cells.length; j++) {
            trs[i].cells[j].contentEditable = "true";
            trs[i].cells[j].oninput = (function (row, col) { return function () { row[col] = this.textContent; }; })(t.rowsData[i], cols[j]);
        }
};
View.addRow = function (tableId, cols) {
    var t = document.getElementById(tableId), rows = t.rowsData || [], row = {};
    for (var c in rows[0] || {}) row[c] = "";
    for (var i = 0; i < cols.length; i++) if (!(cols[i] in row)) row[cols[i]] = "";
    rows.push(row); View.table(tableId, rows); View.editable(tableId);
};
View.delRows = function (tableId) {
    var t = document.getElementById(tableId), gone = View.need(tableId);
    if (!gone) return;
    t.deleted = (t.deleted || []).concat(gone.map(View.filled));
    View.table(tableId, t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); View.editable(tableId);
};
// A sub-list's rows for a save, and its deleted rows (empty cells left out, as the model's defaults stand for them:
// a row added and deleted unsaved has its empty DbOperationType left out).
View.filled = function (row) {
    var d = {};
    for (var k in row) if (row[k] !== "" && row[k] !== null) d[k] = row[k];
    return d;
};
View.rowsOf = function (tableId) {
    return (document.getElementById(tableId).rowsData || []).map(View.filled);
};

// --- uploads ---
// Sends a box's file and fields to an upload action (multipart, as a form with a file input posts it),
// and shows its answer in #out: View.upload('/TruckMng/ValreRelBs/File', 'upFile').
View.upload = function (url, box) {
    var data = new FormData(), req = new XMLHttpRequest(), inputs = (typeof box === "string" ? document.getElementById(box) : box).getElementsByTagName("input");
    for (var i = 0; i < inputs.length; i++) {
        var name = inputs[i].name || inputs[i].id;
        if (inputs[i].type === "file") { if (inputs[i].files.length) data.append(name, inputs[i].files[0]); }
        else if (name) data.append(name, inputs[i].value);
    }
    req.open("POST", url, true);
    req.onreadystatechange = function () { if (req.readyState === 4) View.say(req.responseText); };
    req.send(data);
};

// --- an answer's rows and records; row forms ---
// The rows of an answer, whatever member holds them ("data", "root", "rows", "results", "Root", "list", "records"...): its first array member;
// else its data (a record, GetData's: one row) or the answer itself, as an array; a refusal ({"success":false}) holds none.
View.found = function (answer) {
    if (answer instanceof Array) return answer;
    if (answer && (answer.success === false || answer.Success === false) && answer.data === undefined && answer.Data === undefined) return [];
    for (var k in answer || {}) if (answer[k] instanceof Array) return answer[k];
    var rows = answer && (answer.data !== undefined ? answer.data : answer.Data !== undefined ? answer.Data : answer.root || answer.rows || answer.results || answer);
    if (rows && rows.data instanceof Array) rows = rows.data;
    return rows instanceof Array ? rows : (rows && typeof rows === "object" ? [rows] : []);
};
// The record of an answer (GetData's data, dates, Data...): its first member that is an object.
View.record = function (answer) {
    for (var k in answer || {}) if (answer[k] && typeof answer[k] === "object" && !(answer[k] instanceof Array)) return answer[k];
    return null;
};
// A record as the parts that the code joins back into one (Save(data, data2, data3...)): n JSON objects, its members shared out in order.
View.parts = function (record, n) {
    var keys = [], parts = [];
    for (var k in record || {}) keys.push(k);
    for (var i = 0; i < n; i++) {
        var o = {}, from = Math.floor(keys.length * i / n), to = Math.floor(keys.length * (i + 1) / n);
        for (var j = from; j < to; j++) o[keys[j]] = record[keys[j]];
        parts.push(JSON.stringify(o));
    }
    return parts;
};
// A sub-list's row form: choosing a row (a click or a double click) fills it; addFormRow puts its values in as a new chosen row
// under the new row's own keys (keep's members, over the chosen row's that the form holds), setRow into the chosen row.
View.rowForm = function (tableId, formId, names) {
    View.form(formId, names);
    var table = document.getElementById(tableId);
    table.onopen = function (row) { View.fill(formId, row); };
    table.addEventListener("click", function (e) { var tr = e.target.closest("tbody tr"); if (tr && tr.className === "selected") View.fill(formId, table.rowsData[tr.getAttribute("data-index")]); });
};
View.addFormRow = function (tableId, formId, keep) {
    var table = document.getElementById(tableId), rows = (table.rowsData || []).slice();
    var row = View.read(formId);
    for (var k in keep || {}) row[k] = keep[k];
    rows.push(row);
    View.table(tableId, rows);
    table.tBodies[0].rows[rows.length - 1].className = "selected";
};
View.setRow = function (tableId, formId) {
    var table = document.getElementById(tableId), list = View.need(tableId);
    if (!list) return;
    var i = table.rowsData.indexOf(list[0]), rows = table.rowsData.slice();
    rows[i] = View.read(formId, list[0]);
    View.table(tableId, rows);
    table.tBodies[0].rows[i].className = "selected";
};
// The form's fields for a Save that compares them with "": like read, but an emptied field whose loaded value was text is sent as "".
View.entered = function (fieldsId, keep) {
    var d = View.read(fieldsId, keep), inputs = document.getElementById(fieldsId).getElementsByTagName("input");
    for (var i = 0; i < inputs.length; i++)
        if (inputs[i].value === "" && keep && typeof keep[inputs[i].name] === "string") d[inputs[i].name] = "";
    return d;
};
// The first yes/no box (a bool in the record loaded) typed as anything but true/false, which Save, reading it as a bool,
// answered with HTTP 500.
View.notBool = function (rec, loaded) {
    for (var k in rec) if (loaded && typeof loaded[k] === "boolean" && !/^(true|false)$/i.test(String(rec[k]))) return k;
};
// Posts like View.post, but a list's "查询成功" (or an empty list's bare success: false) leaves the last action's message standing in #out.
View.fetch = function (url, fields, done) {
    var out = document.getElementById("out"), before = out ? out.textContent : "";
    View.post(url, fields, function (answer) {
        if (out && answer && ((answer.success !== false && answer.Success !== false) || !(answer.message || answer.Message || answer.msg))) out.textContent = before;
        if (done) done(answer);
    });
};
// A new row's key, as the models' own constructors make one (a Guid).
View.guid = function () {
    return "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); });
};
// Whether the record a Save answers with is the one sent: the same key, or (a new one) the same values in the named fields.
View.same = function (record, sent, key, names) {
    if (!record) return false;
    if (sent[key] !== undefined && sent[key] !== "*" && sent[key] !== "") return String(record[key]) === String(sent[key]);
    for (var i = 0; i < names.length; i++) if (sent[names[i]] !== undefined && String(record[names[i]]) !== String(sent[names[i]])) return false;
    return true;
};

// --- ledger months; sub-lists saved as a whole ---
// The ledger reports' months: a month typed as yyyy-MM goes as the code's fragment " and ACCDATE='yyyy-MM'";
// empty month boxes start with the books' month (MsCwCurrencyRate's GetACCDATE), then done() runs the first query.
View.months = function (f, names) {
    for (var i = 0; i < names.length; i++) if (f[names[i]] && f[names[i]].indexOf("ACCDATE") < 0) f[names[i]] = " and ACCDATE='" + f[names[i]].replace(/'/g, "''") + "'";
    return f;
};
View.booksMonth = function (boxId, names, done) {
    View.post("/MvcShipping/MsCwCurrencyRate/GetACCDATE", {}, function (a) {
        var inputs = document.getElementById(boxId).querySelectorAll("input[name]");
        for (var i = 0; i < inputs.length; i++) if (names.indexOf(inputs[i].name) >= 0 && inputs[i].value === "") inputs[i].value = a.data || "";
        View.say("");
        if (done) done();
    });
};
// A sub-list that a Save replaces as a whole (it deletes the record's rows and inserts its body): its table
// (id), row form (r_ + id) and buttons in the box boxId, a new row taking the members of keep (its key: GID *...);
// View.rowsOf(id) is the body to send.
View.keeps = {};
View.subList = function (boxId, id, names, keep) {
    View.keeps[id] = keep || {};
    document.getElementById(boxId).innerHTML = "<table id=\"" + id + "\" border=\"1\"></table><table id=\"r_" + id + "\"></table>"
        + "<button type=\"button\" onclick=\"View.addFormRow('" + id + "', 'r_" + id + "', View.keeps['" + id + "'])\">新行</button>"
        + "<button type=\"button\" onclick=\"View.setRow('" + id + "', 'r_" + id + "')\">改行</button>"
        + "<button type=\"button\" onclick=\"View.delRows('" + id + "')\">删行</button>";
    View.rowForm(id, "r_" + id, names);
};

// --- keys chosen from another record's list ---
// A form field that holds another record's key, chosen from that record's list: a select beside the
// field's box, filled from the action's rows (key column as the value, text column shown), writes its choice into the box.
View.choice = function (field, url, fields, key, text) {
    var box = document.getElementById("f_" + field), sel = document.createElement("select");
    sel.id = "c_" + field; sel.options.add(new Option("", ""));
    sel.onchange = function () { box.value = sel.value; if (sel.onchose) sel.onchose(sel.value); };
    box.parentNode.appendChild(sel);
    sel.fill = function (fields) {
        View.fetch(url, fields, function (r) {
            var rows = View.found(r);
            sel.options.length = 1;
            for (var i = 0; i < rows.length; i++) if (View.col(rows[i], key) !== "") sel.options.add(new Option(View.col(rows[i], text), View.col(rows[i], key)));
            sel.value = box.value;
        });
    };
    sel.fill(fields || {});
    return sel;
};
// A sub-list's delete: the chosen rows that are saved (they carry the LINKGID of their record) deleted by the
// action, then done(message); the chosen rows not yet saved only taken out of the list.
View.delSaved = function (tableId, url, done) {
    var rows = View.need(tableId); if (!rows || !confirm("Delete?")) return;
    var saved = rows.filter(function (r) { return r.LINKGID && r.LINKGID !== "*"; });
    View.delRows(tableId);
    if (saved.length) View.post(url, { data: JSON.stringify(saved) }, function (r) { if (done && (r.Success || r.success)) done(r.Message || r.message); });
};

// --- chosen keys, serial rows and an application's bills ---
// The chosen row's key as a condition (name = the row's col): with none chosen, a key on "" (no rows),
// or, with all, no condition (every row). Account's lists send it for their chosen application or customer.
View.chosenKey = function (tableId, name, col, all) {
    var row = View.chosen(tableId)[0];
    return row || !all ? View.key(name, View.col(row, col)) : "";
};
// A new row of a table keyed BillNo, SerialNo: numbered after the list's highest SerialNo (its rows and those deleted unsaved).
View.addSerialRow = function (tableId, cols) {
    var t = document.getElementById(tableId), n = 0;
    (t.rowsData || []).concat(t.deleted || []).forEach(function (r) { n = Math.max(n, +r.SerialNo || 0); });
    View.addRow(tableId, cols);
    t.rowsData[t.rowsData.length - 1].SerialNo = n + 1;
    View.table(tableId, t.rowsData); View.editable(tableId);
};
// An application's AddBill: the fees chosen in its fee list (feesql f.GID in (their CH_IDs)); where the
// action answers the rates of the other currencies, they are shown in "result" (EXRATE typed), chosen there
// and AddBill is pressed again, which sends them (storeCurrExrate); fee rows (a CH_ID, EXRATE 0) are fees, not rates.
View.addBills = function (url, fields, done) {
    var res = document.getElementById("result"), rates = View.last === "result" && View.feeBills && View.col((res.rowsData || [])[0], "EXRATE") !== "" && View.col((res.rowsData || [])[0], "CH_ID") === "" ? View.need("result") : null;
    if (!rates) { var rows = View.need(View.last || "grid"); if (!rows) return; View.feeBills = "f.GID in (" + View.cols(rows, "CH_ID", true) + ")"; }
    fields.feesql = View.feeBills; fields.storeCurrExrate = JSON.stringify(rates || []);
    View.post(url, fields, function (r) { var d = r.Data || r.data; if (d instanceof Array) { View.table("result", d); View.editable("result"); } else if (r.Success || r.success) done(); });
};

// --- letters' forms ---
// A letter's form (MsOpLetter's TruckEdit, YardEdit, SurEdit, ChangeEdit): its head (#fields, GetData) and its own part
// (#body, the letter's Get...Data), both by LE_ID, saved together by the letter's Save... (opstatus, data, body).
View.letter = function (urls, names) {
    var handle = View.query("handle") || "add", head = {}, body = {};
    View.form("fields", ["LE_ID", "BSNO", "HEAD_TO", "HEAD_ATTN", "HEAD_ATTNTEL", "HEAD_ATTNFAX", "HEAD_FMTEL", "HEAD_FMFAX", "HEAD_FMEMAIL", "LETTERNAME", "INPUTBY", "INPUTTIME"]);
    View.form("body", names);
    function load(cond) {
        View.fetch(urls.data, { condition: cond }, function (r) { head = View.record(r) || {}; View.fill("fields", head); });
        View.fetch(urls.body, { condition: cond }, function (r) { body = View.record(r) || {}; View.fill("body", body); });
    }
    if (handle === "edit") load(View.query("condition"));
    return function () {
        var d = View.entered("fields", head), b = View.entered("body", body);
        if (handle === "edit") b.LE_ID = d.LE_ID;
        View.post(urls.save, { opstatus: handle, data: JSON.stringify(d), body: JSON.stringify(b) }, function (r) {
            var h = View.record(r); if ((r.Success || r.success) && h && h.LE_ID) { handle = "edit"; load(View.key("LE_ID", h.LE_ID)); }
        });
    };
};

// --- dates sent whole; a record's rows of one kind ---
// Rows for a save whose code cuts a date to its first 10 characters (Substring(0, 10)): the dates that the
// lists show as the site's culture writes them (2026-1-5 8:00:00) sent as yyyy-MM-dd HH:mm:ss.
View.isoDates = function (rows) {
    return rows.map(function (r) {
        var d = {};
        for (var k in r) {
            var m = /^(\d{4})-(\d{1,2})-(\d{1,2})(?: (\d{1,2}):(\d\d):(\d\d))?$/.exec(View.text(r[k])), p = function (s) { return ("0" + s).slice(-2); };
            d[k] = m ? m[1] + "-" + p(m[2]) + "-" + p(m[3]) + (m[4] ? " " + p(m[4]) + ":" + m[5] + ":" + m[6] : "") : r[k];
        }
        return d;
    });
};
// A record's rows of one kind (ValreRel_Port's Ctn, GJ, MovCtn, Other and RO pages): the record (urls.data by P.GID) and its
// rows (urls.list by its GID) in "grid", typed into, added (a new GID; LINKID left empty, which makes the save add the row
// under the record) and taken out, saved with the record by the kind's own save (opstatus edit, data, name, name + "Del").
View.kindRows = function (urls, name, gid) {
    var rec = {};
    function load() {
        View.fetch(urls.data, { handle: "edit", condition: View.key("P.GID", gid) }, function (r) { rec = View.record(r) || {}; });
        View.load("grid", urls.list, { start: 0, limit: 500, sort: "", GID: gid }, function () { document.getElementById("grid").deleted = []; View.editable("grid"); });
    }
    if (gid) load();
    return function () {
        var rows = View.rowsOf("grid"), f = { opstatus: "edit", data: JSON.stringify(rec) };
        for (var i = 0; i < rows.length; i++) if (!rows[i].GID) rows[i].GID = View.guid();
        f[name] = JSON.stringify(rows); f[name + "Del"] = JSON.stringify(document.getElementById("grid").deleted || []);
        View.post(urls.save, f, function (r) { if (r.Success || r.success) load(); });
    };
};

// --- a dispatch's own fees ---
// A dispatch's own fees (ch_fee under its GId, as TruckMng/MsChFee's GetDataList lists them) in the box boxId: typed into,
// a new receivable (FeeType 1) or payable (2) row keyed as the fee model's save wants one (its own GId; BsNo "*", which the
// save replaces by the dispatch's GId; FeeStatus 1, entered, as MsChFee's own views start one), its fee, customer and currency chosen from their lists, chosen rows taken out;
// View.fees(id) gives the Save's chfeebody and chfeedelbody.
View.feeList = function (boxId, id) {
    var b = function (text, call) { return "<button type=\"button\" onclick=\"" + call + "\">" + text + "</button> "; },
        pick = function (text, url, map) { return b("选中行的 " + text, "View.pickCell('" + id + "', '/CommMng/BasicDataRef/" + url + "', { condition: '' }, " + map + ")"); };
    document.getElementById(boxId).innerHTML = b("添加应收费用", "View.addFee('" + id + "', 1)") + b("添加应付费用", "View.addFee('" + id + "', 2)") + b("删除费用行", "View.delRows('" + id + "')")
        + pick("FeeName (GetFeeTypeRefList)", "GetFeeTypeRefList", "{ FeeName: 'Name' }") + pick("CustomerName (GetCustomRefList)", "GetCustomRefList", "{ CustomerName: 'CustName' }")
        + pick("Currency (GetCodeCurrencyList)", "GetCodeCurrencyList", "{ Currency: 'CODENAME', ExChangerate: 'DEFAULTRATE' }") + "<table id=\"" + id + "\" border=\"1\"></table>";
};
View.loadFees = function (id, gid) {
    View.load(id, "/TruckMng/MsChFee/GetDataList", { billno: gid }, function () { document.getElementById(id).deleted = []; View.editable(id); });
};
View.addFee = function (id, type) {
    View.addRow(id, ["GId", "BsNo", "FeeStatus", "FeeType", "FeeName", "CustomerName", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"]);
    var t = document.getElementById(id), r = t.rowsData[t.rowsData.length - 1];
    r.GId = View.guid(); r.BsNo = "*"; r.FeeStatus = "1"; r.FeeType = String(type); r.Currency = "RMB"; r.ExChangerate = "1";
    View.table(id, t.rowsData); View.editable(id); t.tBodies[0].rows[t.rowsData.length - 1].className = "selected";
};
View.fees = function (id) {
    return { chfeebody: JSON.stringify(View.isoDates(View.rowsOf(id))), chfeedelbody: JSON.stringify(View.isoDates(document.getElementById(id).deleted || [])) };
};
// --- records of amounts ---
// A record of amounts that an action reads as JSON (Chfee_Foreignsettlement's PAYRMB: Amount, SXF, DHF) from the labelled
// inputs of boxId, with the members of keep: an empty amount "0", and "" where all are empty (the action then gets none).
View.amounts = function (boxId, keep) {
    var d = View.all(boxId), any = false;
    for (var k in d) { if (d[k] !== "") any = true; else d[k] = "0"; }
    for (var m in keep || {}) d[m] = keep[m];
    return any ? JSON.stringify(d) : "";
};
// --- a bill's fee amendments ---
// A bill's amendments (op_amend through MvcShipping/MsChFee, the bills' FeeAmendEdit): its list (GetAmendList by the bill),
// a new one's period, reason and remarks with its fees (FeeType 1 receivable, 2 payable; a new GId each), which SaveAmend
// saves under the bill as its two bodies (chdrfeebody, chcrfeebody); a chosen one deleted (DeleteAmend). user: the enterer.
View.amends = function (boxId, bill, user) {
    var u = "/MvcShipping/MsChFee/", box = document.getElementById(boxId);
    box.innerHTML = "<table id=\"amendBill\" border=\"1\"></table><h3>修正记录</h3><table id=\"amendList\" border=\"1\"></table>"
        + "<button type=\"button\" id=\"amendDel\">删除修正 (DeleteAmend)</button><h3>新修正</h3><table id=\"amend\"></table><div id=\"amendFees\"></div>"
        + "<button type=\"button\" id=\"amendFeeName\">选择 FeeName</button> <button type=\"button\" id=\"amendCust\">选择 CustomerName</button> "
        + "<button type=\"button\" id=\"amendSave\">保存修正 (SaveAmend)</button><table id=\"result\" border=\"1\"></table>";
    View.table("amendBill", [{ BSNO: bill.BSNO, MBLNO: bill.MBLNO, CUSTOMERNAME: bill.CUSTOMERNAME, ACCDATE: bill.ACCDATE, FEESTATUSREF: bill.FEESTATUSREF }]);
    function list() { View.load("amendList", u + "GetAmendList", { billno: bill.BSNO }); }
    View.form("amend", ["ACCDATE", "REASON", "REMARKS"]);
    View.fill("amend", { ACCDATE: View.text(bill.ACCDATE).slice(0, 7) });
    View.subList("amendFees", "amendFee", ["FeeType", "FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate"], { FeeType: 1, BsNo: "*", FeeStatus: 1, EnteroPerator: user });
    document.querySelector("label[for=f_FeeType]").textContent = "FeeType (1 应收, 2 应付)";
    document.getElementById("amendFeeName").onclick = function () { View.picker("FeeName", u + "GetFeeTypeRefList", { condition: "" }); };
    document.getElementById("amendCust").onclick = function () { View.picker("CustomerName", "/CommMng/BasicDataRef/GetCustomRefList", { condition: "" }); };
    document.getElementById("amendSave").onclick = function () {
        var fees = View.rowsOf("amendFee"), dr = [], cr = [], a = View.read("amend");
        for (var i = 0; i < fees.length; i++) { fees[i].GId = View.guid(); (String(fees[i].FeeType) === "2" ? cr : dr).push(fees[i]); }
        a.GID = View.guid(); a.BSNO = bill.BSNO; a.PARENTID = bill.BSNO; a.CREATETIME = "";
        View.post(u + "SaveAmend", { bsno: bill.BSNO, data: JSON.stringify(a), chdrfeebody: JSON.stringify(dr), chcrfeebody: JSON.stringify(cr) }, function (r) {
            if (r.Success) View.table("amendFee", []);
            list();
        });
    };
    document.getElementById("amendDel").onclick = function () {
        var rows = View.need("amendList");
        if (rows && confirm("DeleteAmend?")) View.post(u + "DeleteAmend", { data: JSON.stringify(rows[0]) }, list);
    };
    list();
};
// --- the bills' forms: pickers for their boxes ---
// A bill form's boxes that hold another record's name or key, each given a button that lists that record's choices
// (View.picker into the table "result"; a double click writes the choice's columns: { box: column }); a box the form lacks gets none.
// The parties (SHIPPERID...) are the clients' shippers of their kind (SHIPPERTYPE 1 收货人, 2 发货人, 3 通知人, 4 代理人), their text into SHIPPER...
View.billPicks = function (fieldsId, skip) {
    var r = "/CommMng/BasicDataRef/", user = [r + "GetUserRefList", "UserName"], cust = [r + "GetCustomRefList", "CustName"], port = r + "GetCodeDisportList", party = "/MvcShipping/MsOpSeae/GetShipperList", picks = {
        OP: user, SALE: user, CUSTSERVICE: user, DOC: user, CUSTOMERNAME: cust, CARRIER: cust, FORWARDER: cust, YARD: cust, TRUCKER: cust,
        CUSTOMSER: cust, WAREHOUSE: cust, SHIPAGENCY: cust, AIRLINES: cust, KINDPKGS: [r + "GetCodePackageList", "PKGS"],
        VESSEL: [r + "GetVesselList", "VESSEL", { VESSELID: "VSID" }], VOYNO: [r + "GetVoyRefList", "VoyName"], LANE: [r + "GetCodeLaneList", "LANE"],
        PORTLOAD: [r + "GetCodeLoadportList", "PORT", { PORTLOADID: "PORTID" }], PORTDISCHARGE: [port, "PORT", { PORTDISCHARGEID: "PORTID" }],
        PLACEDELIVERY: [port, "PORT", { PLACEDELIVERYID: "PORTID" }], DESTINATION: [port, "PORT", { DESTINATIONID: "PORTID" }],
        BLFRT: [r + "GetCodeFrtList", "FRT"], MBLFRT: [r + "GetCodeFrtList", "FRT"], SERVICE: [r + "GetCodeSERVICEList", "SERVICE"],
        BLTYPE: [r + "GetCodeBLTYPEList", "BLTYPE"], CURRENCY: [r + "GetCodeCurrencyList", "CODENAME"], CURR: [r + "GetCodeCurrencyList", "CODENAME"],
        STORAGENAME: cust, PLACERECEIPT: [port, "PORT", { PLACERECEIPTID: "PORTID" }], PLACETRANSIT: [port, "PORT", { PLACETRANSITID: "PORTID" }],
        PLACELOAD: [r + "GetCodeLoadportList", "PORT", { PLACELOADID: "PORTID" }], CTN: [r + "GetCodeCtnList", "CTN"],
        SHIPPERID: [party, "SHIPPERID", { SHIPPER: "SHIPPERDETAIL" }, "SHIPPERTYPE=2"], CONSIGNEEID: [party, "SHIPPERID", { CONSIGNEE: "SHIPPERDETAIL" }, "SHIPPERTYPE=1"],
        NOTIFYPARTYID: [party, "SHIPPERID", { NOTIFYPARTY: "SHIPPERDETAIL" }, "SHIPPERTYPE=3"], AGENTID: [party, "SHIPPERID", { AGENT: "SHIPPERDETAIL" }, "SHIPPERTYPE=4"],
        SALEDEPT: [r + "GetDeptList", "DeptName"], COMPANYID: [r + "GetcompanyList", "gid", { COMPANY: "name" }], ISSUEPLACE: [r + "GetCodeLoadportList", "PORT", { ISSUEPLACEID: "PORTID" }]
    }, at = document.getElementById(fieldsId), bar = document.createElement("div");
    at.parentNode.insertBefore(bar, at.nextSibling);
    if (!document.getElementById("result")) bar.insertAdjacentHTML("afterend", "<table id=\"result\" border=\"1\"></table>");
    for (var f in picks) if (document.getElementById("f_" + f) && (skip || []).indexOf(f) < 0) (function (f, p) {
        var b = document.createElement("button"), also = {};
        for (var k in p[2] || {}) if (document.getElementById("f_" + k)) also[k] = p[2][k];
        b.type = "button"; b.textContent = "选择 " + f; also[f] = p[1];
        b.onclick = function () { View.picker(f, p[0], { condition: p[3] || "" }, also); };
        bar.appendChild(b);
    })(f, picks[f]);
};

// --- a bill's fee screens ---
// A bill's fees (ch_fee through MvcShipping/MsChFee's GetDataList; optype the bill's kind: op_railway, op_Bulk...): receivable
// (FeeType 1) into the table id + "1", payable (2) into id + "2", both made in boxId; done(receivable, payable).
View.billFeeTables = function (boxId, id, bsno, optype, done) {
    var u = "/MvcShipping/MsChFee/GetDataList";
    if (!document.getElementById(id + "1")) document.getElementById(boxId).innerHTML = "<h3>应收费用</h3><table id=\"" + id + "1\" border=\"1\"></table><h3>应付费用</h3><table id=\"" + id + "2\" border=\"1\"></table>";
    View.load(id + "1", u, { billno: bsno, type: 1, optype: optype, condition: "" }, function (r1) {
        View.load(id + "2", u, { billno: bsno, type: 2, optype: optype, condition: "" }, function (r2) { if (done) done(r1, r2); });
    });
};
// A fee copied as a new one (MsChFee's Save inserts a fee keyed BsNo "*" under the bill it is sent with): its own GId, entered
// (FeeStatus 1) by user, its kind, party and amounts kept, nothing of the source's settling, invoicing or audit.
View.feeCopy = function (fee, user) {
    var keep = ["FeeType", "FeeName", "FeeDescription", "CustomerType", "CustomerName", "Unit", "UnitPrice", "TaxUnitPrice", "Quantity", "TaxRate", "NoTaxAmount", "Amount",
        "AccTaxRate", "Currency", "ExChangerate", "Reason", "Remark", "Commissionrate", "IsOpen", "IsAdvancedpay", "Sort", "FeeFrt", "INPUTMODE"], d = {};
    for (var i = 0; i < keep.length; i++) if (fee[keep[i]] !== undefined && fee[keep[i]] !== null && fee[keep[i]] !== "") d[keep[i]] = fee[keep[i]];
    d.GId = View.guid(); d.BsNo = "*"; d.FeeStatus = 1; d.EnteroPerator = user;
    return d;
};
// A bill's screen opened from its Index on the chosen bill (bsno and condition in its address): the bill read by the
// controller's GetData (url), its fields cols shown in the table "bill", then done(bill); with no bill chosen it asks for one.
View.billOpened = function (url, cols, done) {
    if (!View.query("bsno")) return View.say("请在列表中选择业务");
    View.post(url, { handle: "edit", condition: View.query("condition") }, function (r) {
        var bill = View.record(r), line = {};
        cols.forEach(function (k) { line[k] = View.col(bill, k); }); View.table("bill", [line]);
        done(bill);
    });
};
// Fees saved bill by bill (list: { bsno, fees }, each sent to MsChFee's Save under its bill in turn), then each bill's answer
// said and done called: the batch fee screens' one path for new fees (View.feeCopy) and for changed ones.
View.saveFees = function (list, done) {
    var said = [], left = list.slice();
    (function next() {
        if (!left.length) { View.say(said.join("\n")); if (done) done(); return; }
        var one = left.shift();
        View.post("/MvcShipping/MsChFee/Save", { bsno: one.bsno, chfeebody: JSON.stringify(View.isoDates(one.fees)) }, function (r) { said.push(one.bsno + ": " + (r.Message || r.message)); next(); });
    })();
};
// HistryFeeIndex: fees taken over from an earlier bill of the same client. The bill's earlier bills (listUrl: the bill
// controller's GetDataList, by CUSTOMERNAME, the bill itself left out); a click lists the chosen one's fees, 引入 copies the
// chosen fees into the bill (MsChFee's Save, new fees) and lists the bill's own fees again.
View.histryFees = function (boxId, bill, listUrl, optype, user) {
    var box = document.getElementById(boxId), b = function (t, f) { return "<button type=\"button\" id=\"" + f + "\">" + t + "</button> "; };
    box.innerHTML = "<div id=\"hsearch\"><label>CUSTOMERNAME <input name=\"CUSTOMERNAME\" data-op=\"=\" /></label> <label>MBLNO <input name=\"MBLNO\" /></label> "
        + b("查询历史业务", "hQuery") + "</div><h3>历史业务</h3><table id=\"hBills\" border=\"1\"></table><h3>所选业务的费用</h3><table id=\"hFees\" border=\"1\"></table>"
        + b("引入选中费用 (MsChFee Save)", "hTake") + "<h3>本业务的费用</h3><div id=\"hOwn\"></div>";
    box.querySelector("[name=CUSTOMERNAME]").value = View.text(bill.CUSTOMERNAME);
    function own() { View.billFeeTables("hOwn", "hOwnFee", bill.BSNO, optype); }
    function query() { var c = View.condition("hsearch"); View.load("hBills", listUrl, { start: 0, limit: 1000, sort: "", condition: (c ? c + " and " : "") + "BSNO<>'" + View.text(bill.BSNO).replace(/'/g, "''") + "'" }); }
    document.getElementById("hQuery").onclick = query;
    document.getElementById("hBills").addEventListener("click", function () {
        var rows = View.chosen("hBills"); if (!rows.length) return;
        View.fetch("/MvcShipping/MsChFee/GetDataList", { billno: rows[0].BSNO, type: 1, optype: optype, condition: "" }, function (a1) {
            View.fetch("/MvcShipping/MsChFee/GetDataList", { billno: rows[0].BSNO, type: 2, optype: optype, condition: "" }, function (a2) { View.table("hFees", View.found(a1).concat(View.found(a2))); });
        });
    });
    document.getElementById("hTake").onclick = function () {
        var fees = View.need("hFees"); if (!fees) return;
        View.post("/MvcShipping/MsChFee/Save", { bsno: bill.BSNO, chfeebody: JSON.stringify(fees.map(function (f) { return View.feeCopy(f, user); })) }, own);
    };
    query(); own();
};
// The bills' fees of one FeeType (1 receivable, 2 payable) into the table. MsChFee's GetDataList takes type only for
// the fees a user may see once a condition is given, so the condition names the FeeType too.
View.billFees = function (tableId, bsnos, type, optype) {
    View.load(tableId, "/MvcShipping/MsChFee/GetDataList", { billno: "", type: type, optype: optype, condition: View.key("FeeType", type) + " and " + View.keyIn("BsNo", bsnos) });
};
// The values typed into a fee (an Amount left empty is UnitPrice x Quantity when either is typed).
View.changeFee = function (fee, typed) {
    for (var k in typed) fee[k] = typed[k];
    if (!("Amount" in typed) && ("UnitPrice" in typed || "Quantity" in typed)) fee.Amount = String(Math.round(Number(fee.UnitPrice) * Number(fee.Quantity) * 100) / 100);
    return fee;
};
// PiLiangFeeEdit: the chosen bills' fees (bsnos; FeeType 2 payable, 1 receivable) changed at once: the fields typed into the
// form box go into each chosen fee (View.changeFee), each bill's changed fees sent to MsChFee's Save under that bill
// (an update by GId); then the list again.
View.piliangFees = function (boxId, bsnos, optype) {
    var box = document.getElementById(boxId), names = ["CustomerName", "FeeName", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"];
    box.innerHTML = "<label>FeeType <select id=\"pType\"><option value=\"2\">应付 (2)</option><option value=\"1\">应收 (1)</option></select></label> "
        + "<button type=\"button\" id=\"pQuery\">查询</button><table id=\"pFees\" border=\"1\"></table><h3>批量修改选中费用</h3><table id=\"pForm\"></table>"
        + "<button type=\"button\" id=\"pSave\">批量修改 (MsChFee Save)</button>";
    View.form("pForm", names);
    function query() {
        if (!bsnos.length) return View.say("请在列表中选择业务");
        var t = document.getElementById("pType").value;
        View.billFees("pFees", bsnos, t, optype);
    }
    document.getElementById("pQuery").onclick = query;
    document.getElementById("pType").onchange = query;
    document.getElementById("pSave").onclick = function () {
        var fees = View.need("pFees"); if (!fees) return;
        var f = View.read("pForm"), by = {}, list = [];
        fees.forEach(function (r) {
            var d = View.changeFee(JSON.parse(JSON.stringify(r)), f);
            if (!by[r.BsNo]) list.push(by[r.BsNo] = { bsno: r.BsNo, fees: [] });
            by[r.BsNo].fees.push(d);
        });
        View.saveFees(list, query);
    };
    query();
};

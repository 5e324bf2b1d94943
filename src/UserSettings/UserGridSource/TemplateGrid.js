// The grid template that UserSettings/GridEdit.aspx names when no template is given
// (UserGridSource/Template<name>Grid.js): the template's columns, one object each, in the fields
// of GridEdit's table and of the JSON that its save reads (title, name, index, type, width, sort,
// remark, gtype, align, pk, close). The key column (pk 1) stays out of the user's grid.
var templateColumns = [
    { title: "GID", name: "gid", index: "0", type: "ro", width: "0", sort: "str", remark: "", gtype: "ro", align: "left", pk: "1", close: "0" }
];

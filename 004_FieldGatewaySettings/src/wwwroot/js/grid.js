// Renders a settings grid from a page's Data handler (JSON rows) as a plain HTML table.
// A cell edits through the Update handler with the JSON property name as field; Create,
// Delete, DeleteRange, DeleteAll and the CSV import go to the page's handlers, and the page's
// messages (_MessagePartial) are reloaded after each call.
//
// options:
//   element     id of the element that holds the grid
//   suffix      handler suffix of a page with several grids ("ValueConvert" → DataValueConvert)
//   prefix      TempData key prefix of the grid's messages
//   messages    id of the element that shows the messages
//   csv         { handler, field }: the CSV import handler and its form field (ImportCsv, ImportCsvFile)
//   choices     { field: handler }: a choice list offered while the field is edited
//   deleteRange true to offer deleting the selected rows
//   fixedRows   true when the page serves no adding or deleting of rows: cells and CSV import only
//   columns     the fields shown, where a page's rows hold fields that its grid does not edit
//   changed     function (grid, id, field, value) called after a cell was updated
//
// The grids of one page make their calls one after another: each answer rewrites the TempData
// cookie with what its own request read, so overlapping calls would store again a message that
// another call has already shown.
function SettingsGrid(options) {
    'use strict';
    var page = options.page || window.location.pathname;
    var suffix = options.suffix || '';
    var root = document.getElementById(options.element);
    var columns = [];
    var grid = this;

    function url(handler, params) {
        var query = page + '?handler=' + encodeURIComponent(handler);
        Object.keys(params || {}).forEach(function (key) {
            [].concat(params[key]).forEach(function (value) {
                query += '&' + encodeURIComponent(key) + '=' + encodeURIComponent(value == null ? '' : value);
            });
        });
        return query;
    }

    function get(handler, params) {
        return fetch(url(handler, params), { credentials: 'same-origin' }).then(function (response) {
            if (!response.ok) {
                throw new Error(response.status + ' ' + response.statusText);
            }
            return response.json();
        });
    }

    function element(tag, properties, children) {
        var node = document.createElement(tag);
        Object.keys(properties || {}).forEach(function (key) { node[key] = properties[key]; });
        (children || []).forEach(function (child) { node.appendChild(child); });
        return node;
    }

    grid.loadMessages = function () {
        if (!options.messages) {
            return Promise.resolve();
        }
        return fetch(url('MessagePartial', { prefix: options.prefix || '' }), { credentials: 'same-origin' })
            .then(function (response) { return response.text(); })
            .then(function (html) { document.getElementById(options.messages).innerHTML = html; });
    };

    // Runs a handler that answers with the grid's rows, then shows the rows and the messages.
    grid.call = function (handler, params) {
        var call = SettingsGrid.calls.then(function () {
            return get(handler + suffix, params)
                .then(render)
                .catch(function (error) { window.alert(error.message); })
                .then(grid.loadMessages);
        });
        SettingsGrid.calls = call.catch(function () { });
        return call;
    };

    grid.fillChoices = function (id, field, list) {
        var datalist = document.getElementById(options.element + '-' + field + '-' + id);
        if (datalist) {
            datalist.innerHTML = '';
            list.forEach(function (value) { datalist.appendChild(element('option', { value: value })); });
        }
    };

    function cell(row, field) {
        var input = element('input', { type: 'text', value: row[field] == null ? '' : String(row[field]) });
        input.dataset.field = field;
        var nodes = [input];
        if (options.choices && options.choices[field]) {
            var listId = options.element + '-' + field + '-' + row.id;
            input.setAttribute('list', listId);
            nodes.push(element('datalist', { id: listId }));
            input.addEventListener('focus', function () {
                get(options.choices[field], { id: row.id }).then(function (list) { grid.fillChoices(row.id, field, list); });
            });
        }
        input.addEventListener('change', function () {
            grid.call('Update', { id: row.id, field: field, newValue: input.value }).then(function () {
                if (options.changed) {
                    options.changed(grid, row.id, field, input.value);
                }
            });
        });
        return element('td', {}, nodes);
    }

    function render(rows) {
        if (rows.length > 0) {
            columns = options.columns || Object.keys(rows[0]).filter(function (key) { return key !== 'id'; });
        }
        var head = [element('th', { textContent: 'id' })].concat(columns.map(function (c) { return element('th', { textContent: c }); }));
        if (options.deleteRange) {
            head.unshift(element('th'));
        }
        if (!options.fixedRows) {
            head.push(element('th'));
        }
        var body = rows.map(function (row) {
            var cells = [element('td', { textContent: row.id })].concat(columns.map(function (c) { return cell(row, c); }));
            if (options.deleteRange) {
                cells.unshift(element('td', {}, [element('input', { type: 'checkbox', value: row.id, className: 'select' })]));
            }
            if (!options.fixedRows) {
                var remove = element('button', { type: 'button', textContent: '削除' });
                remove.addEventListener('click', function () { grid.call('Delete', { id: row.id }); });
                cells.push(element('td', {}, [remove]));
            }
            return element('tr', {}, cells);
        });
        var table = root.querySelector('table');
        table.innerHTML = '';
        table.appendChild(element('thead', {}, [element('tr', {}, head)]));
        table.appendChild(element('tbody', {}, body));
    }

    function button(text, action) {
        var node = element('button', { type: 'button', textContent: text });
        node.addEventListener('click', action);
        return node;
    }

    var toolbar = options.fixedRows ? [] : [
        button('行を追加', function () { grid.call('Create'); }),
        button('すべて削除', function () {
            if (window.confirm('すべての行を削除しますか？')) {
                grid.call('DeleteAll');
            }
        })
    ];
    if (options.deleteRange) {
        toolbar.splice(1, 0, button('選択した行を削除', function () {
            var range = Array.prototype.map.call(root.querySelectorAll('input.select:checked'), function (c) { return c.value; });
            grid.call('DeleteRange', { range: range });
        }));
    }
    root.appendChild(element('div', { className: 'toolbar' }, toolbar));
    root.appendChild(element('table', { className: 'grid' }));
    if (options.csv) {
        var token = document.querySelector('input[name="__RequestVerificationToken"]');
        var form = element('form', { method: 'post', enctype: 'multipart/form-data', action: url(options.csv.handler) }, [
            element('input', { type: 'hidden', name: '__RequestVerificationToken', value: token ? token.value : '' }),
            element('input', { type: 'file', name: options.csv.field, accept: '.csv', required: true }),
            element('button', { type: 'submit', textContent: 'CSVインポート' })
        ]);
        root.appendChild(form);
    }
    grid.call('Data');
}
SettingsGrid.calls = Promise.resolve();

// Lists a page's imported files (JSON rows with fileName, register and generate) in a table,
// each with a check box, 上へ, 下へ and 削除, and deletes the checked files with a button. The
// handlers keep their message in TempData, so the page is loaded again after each change.
//
// options:
//   table     id of the table (its rows are added to its tbody)
//   list      handler that answers with the files
//   update    handler that moves a file (overIndex, filename)
//   remove    handler that deletes files (filename, comma-separated)
//   selected  id of the button that deletes the checked files
function ImportFileList(options) {
    'use strict';
    function run(handler, params) {
        fetch('?handler=' + handler + '&' + new URLSearchParams(params), { credentials: 'same-origin' })
            .then(function (response) {
                if (!response.ok) {
                    throw new Error(response.status + ' ' + response.statusText);
                }
                window.location.reload();
            })
            .catch(function (error) { window.alert(error.message); });
    }

    function button(cell, text, handler, params) {
        var node = document.createElement('button');
        node.type = 'button';
        node.textContent = text;
        node.addEventListener('click', function () { run(handler, params); });
        cell.appendChild(node);
    }

    var table = document.getElementById(options.table);
    fetch('?handler=' + options.list, { credentials: 'same-origin' })
        .then(function (response) { return response.json(); })
        .then(function (files) {
            files.forEach(function (file, index) {
                var row = table.tBodies[0].insertRow();
                var check = document.createElement('input');
                check.type = 'checkbox';
                check.className = 'select';
                check.value = file.fileName;
                row.insertCell().appendChild(check);
                row.insertCell().textContent = file.fileName;
                row.insertCell().textContent = new Date(file.register).toLocaleString();
                row.insertCell().textContent = new Date(file.generate).toLocaleString();
                var actions = row.insertCell();
                // overIndex is the position among the other files.
                if (index > 0) {
                    button(actions, '上へ', options.update, { overIndex: index - 1, filename: file.fileName });
                }
                if (index < files.length - 1) {
                    button(actions, '下へ', options.update, { overIndex: index + 1, filename: file.fileName });
                }
                button(actions, '削除', options.remove, { filename: file.fileName });
            });
        });
    document.getElementById(options.selected).addEventListener('click', function () {
        var names = Array.prototype.map.call(table.querySelectorAll('input.select:checked'), function (c) { return c.value; });
        if (names.length > 0) {
            run(options.remove, { filename: names.join(',') });
        }
    });
}

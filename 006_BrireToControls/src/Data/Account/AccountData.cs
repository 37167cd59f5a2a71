/*
 * Turns account events from the framework's dispatcher into three tabbed lists. Each event is
 * passed through InvokeAction and then routed by its type. Values go to a fixed five-column list
 * keyed by a joined string. Positions and orders go to lists whose columns grow with the field
 * names they carry. Three dictionaries map keys to the rows already shown, so a repeated report
 * updates its row in place. The control subscribes in OnInit and unsubscribes on closing or on
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BrireTo.Controls.Data.Account
{
    /// <summary>
    /// What the providers report about their accounts: the account values (one row per provider,
    /// account, name and currency, the last value winning), the positions (by PositionKey) and
    /// the orders (by OrderKey), each with the fields they were sent with. A reset of a provider
    /// drops what it reported before.
    /// </summary>
    public class AccountData : FrameworkControl
    {
        private readonly ListView lvValues = NewList("lvValues", "Provider", "Account", "Name", "Currency", "Value");
        private readonly ListView lvPositions = NewList("lvPositions", "Provider", "Account");
        private readonly ListView lvOrders = NewList("lvOrders", "Provider", "Account");
        /// <summary>
        /// Keyed by provider, account, field name and currency joined with newlines, so one field
        /// name reported in two currencies gets two rows.
        /// </summary>
        private readonly Dictionary<string, ListViewItem> values = new Dictionary<string, ListViewItem>();
        /// <summary>
        /// Row lookup relies on the Equals and GetHashCode of the key objects: a new key built from
        /// a later report finds the same row only if those say it is equal.
        /// </summary>
        private readonly Dictionary<AccountDataKey, ListViewItem> positions = new Dictionary<AccountDataKey, ListViewItem>();
        private readonly Dictionary<AccountDataKey, ListViewItem> orders = new Dictionary<AccountDataKey, ListViewItem>();

        public AccountData()
        {
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (var list in new[] { (lvValues, "Account Values"), (lvPositions, "Positions"), (lvOrders, "Orders") })
            {
                var page = new TabPage(list.Item2);
                page.Controls.Add(list.Item1);
                tabs.TabPages.Add(page);
            }
            Controls.Add(tabs);
        }

        private static ListView NewList(string name, params string[] columns)
        {
            // Details view is what makes the columns visible. HideSelection false keeps the
            // selected row highlighted when the list loses focus.
            var list = new ListView { Name = name, Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            foreach (var column in columns)
                list.Columns.Add(column, column, 90);
            return list;
        }

        /// <summary>
        /// The host window only creates the control: it joins the current framework once shown.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Init runs only when the control is not yet initialized, a current framework exists
            // and the control is not in the designer.
            if (!IsInitialized && Framework.Current != null && !DesignMode)
                Init(null, null);
        }

        protected override void OnInit()
        {
            framework.EventManager.Dispatcher.AccountData += Dispatcher_AccountData;
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            framework.EventManager.Dispatcher.AccountData -= Dispatcher_AccountData;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposal unsubscribes as well, because a control can be disposed without OnClosing.
            // The framework check covers a control whose framework was never set.
            if (disposing && framework != null)
                framework.EventManager.Dispatcher.AccountData -= Dispatcher_AccountData;
            base.Dispose(disposing);
        }

        private void Dispatcher_AccountData(object sender, BrireTo.AccountData data)
        {
            InvokeAction(() => OnAccountData(data));
        }

        private void OnAccountData(BrireTo.AccountData data)
        {
            // Rows are labelled with the provider's name, or with its numeric id when the provider
            // manager has no provider for it. A later reset must resolve to the same label to find
            // those rows.
            string provider = framework.ProviderManager.GetProvider(data.ProviderId)?.Name ?? data.ProviderId.ToString();
            switch (data.Type)
            {
                case AccountDataType.Reset:
                    // Removes the provider's rows from all three lists by matching the first
                    // column. ToList copies the matches first, since Items cannot change while it
                    // is enumerated. Dictionary entries whose item now has ListView null are then
                    // dropped, which leaves only rows still shown.
                    foreach (var list in new[] { lvValues, lvPositions, lvOrders })
                        foreach (var item in list.Items.Cast<ListViewItem>().Where(p => p.Text == provider).ToList())
                            list.Items.Remove(item);
                    foreach (var key in values.Where(p => p.Value.ListView == null).Select(p => p.Key).ToList())
                        values.Remove(key);
                    foreach (var rows in new[] { positions, orders })
                        foreach (var key in rows.Where(p => p.Value.ListView == null).Select(p => p.Key).ToList())
                            rows.Remove(key);
                    break;
                case AccountDataType.AccountPosition:
                    ShowRecord(lvPositions, positions, new PositionKey(data), provider);
                    break;
                case AccountDataType.AccountOrder:
                    ShowRecord(lvOrders, orders, new OrderKey(data), provider);
                    break;
                case AccountDataType.FieldList:
                    // A field list that carries an Order.ID field is treated as an order record.
                    // Any other field list becomes account values.
                    if (data.Fields["Order.ID"] != null)
                        ShowRecord(lvOrders, orders, new OrderKey(data), provider);
                    else
                        ShowValues(data, provider);
                    break;
                default:
                    ShowValues(data, provider);
                    break;
            }
        }

        private void ShowValues(BrireTo.AccountData data, string provider)
        {
            foreach (var field in data.Fields)
            {
                // For example, provider P, account A, field Cash and currency USD give the key
                // "P\nA\nCash\nUSD".
                string key = string.Join("\n", provider, data.Account, field.Name, field.Currency);
                string value = Convert.ToString(field.Value);
                if (values.TryGetValue(key, out ListViewItem item))
                    item.SubItems[4].Text = value;
                else
                    lvValues.Items.Add(values[key] = new ListViewItem(new[] { provider, data.Account, field.Name, field.Currency, value }));
            }
        }

        /// <summary>
        /// One row per key: a record with a key already shown replaces that row's fields. Fields
        /// not seen before get a column of their own.
        /// </summary>
        private void ShowRecord(ListView list, Dictionary<AccountDataKey, ListViewItem> rows, AccountDataKey key, string provider)
        {
            var data = key.Data;
            // Columns are matched by field name, so a field first seen in a later record adds a
            // column at the end.
            foreach (var field in data.Fields)
                if (!list.Columns.ContainsKey(field.Name))
                    list.Columns.Add(field.Name, field.Name, 80);
            if (!rows.TryGetValue(key, out ListViewItem item))
                list.Items.Add(rows[key] = item = new ListViewItem(provider));
            // Pads rows created before newer columns existed, so every index used below has a
            // sub-item; SubItems[i] would otherwise be out of range.
            while (item.SubItems.Count < list.Columns.Count)
                item.SubItems.Add(string.Empty);
            item.SubItems[1].Text = data.Account;
            // Columns 0 and 1 are Provider and Account. From 2 on, each cell is looked up by its
            // column's name, and a field missing from this record clears that cell, since
            // Convert.ToString of null gives an empty string.
            for (int i = 2; i < list.Columns.Count; i++)
                item.SubItems[i].Text = Convert.ToString(data.Fields[list.Columns[i].Name]);
        }
    }
}

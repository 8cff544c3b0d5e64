// Stand-in for Telerik UI for Xamarin (not served by any registry here): the controls that SeldeRa's
// pages name and the list-view command that its code-behind implements. Nothing is rendered.
using System;
using System.Collections.ObjectModel;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadBusyIndicator : View { }
    public class RadExpander : View { }

    public class RadPopup : View
    {
        public bool IsOpen { get; set; }
    }
}

namespace Telerik.XamarinForms.Input
{
    public class RadAutoComplete : View { }
}

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : View
    {
        public RadListView()
        {
            Commands = new CommandCollection(this);
        }

        public Collection<ListViewCommand> Commands { get; }

        // Ends the pull-to-refresh gesture; with nothing rendered there is no indicator to hide.
        public void EndRefresh(bool shouldAnimate) { }

        class CommandCollection : Collection<ListViewCommand>
        {
            readonly RadListView owner;

            public CommandCollection(RadListView owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, ListViewCommand item)
            {
                item.Owner = owner;
                base.InsertItem(index, item);
            }
        }
    }
}

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ListViewItemStyle { }
}

namespace Telerik.XamarinForms.DataControls.ListView.Commands
{
    public enum CommandId { Unknown, RefreshRequested }

    public class ListViewCommand
    {
        public CommandId Id { get; set; }
        public RadListView Owner { get; internal set; }
        public virtual bool CanExecute(object parameter) { return true; }
        public virtual void Execute(object parameter) { }
    }
}

namespace Telerik.XamarinForms.DataGrid
{
    public class DataGridSelectionChangedEventArgs : EventArgs { }
}

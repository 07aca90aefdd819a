// Stand-in for android.view.IMenu, IMenuItem and MenuInflater of Mono.Android: the options menu
// built from the app's menu XML.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	/// <summary>
	/// Inflate reads only the item elements directly under the menu, skipping items inside groups
	/// or submenus, unlike Android, which inflates those too.
	/// </summary>
	public interface IMenuItem
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		IMenuItem SetVisible (bool visible);
	}

	public interface IMenu
	{
		IMenuItem FindItem (int id);
	}

	internal sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		public int ItemId { get; init; }
		public string TitleFormatted { get; init; }
		internal bool Visible = true;

		public IMenuItem SetVisible (bool visible) { Visible = visible; return this; }
	}

	internal sealed class Menu : Java.Lang.Object, IMenu
	{
		internal readonly List<MenuItem> Items = new ();

		public IMenuItem FindItem (int id) => Items.FirstOrDefault (i => i.ItemId == id);
	}

	public sealed class MenuInflater : Java.Lang.Object
	{
		internal MenuInflater (Context context) { }

		public void Inflate (int menuRes, IMenu menu)
		{
			foreach (var item in ResourceTable.Xml (menuRes).Elements ("item"))
				((Menu)menu).Items.Add (new MenuItem {
					ItemId = ResourceTable.Reference ((string)item.Attribute (ResourceTable.AndroidNs + "id")),
					TitleFormatted = ResourceTable.Text ((string)item.Attribute (ResourceTable.AndroidNs + "title")),
				});
		}
	}
}

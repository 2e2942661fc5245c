// Stand-in for the MenuAPI menu library that the client script draws its menu with (the real
// one draws on the game's screen, which is not rebuilt): menus keep their items and their
// open or closed state, and SelectItem raises OnItemSelect for an item the player picks.
using System.Collections.Generic;
using CitizenFX.Core;

namespace MenuAPI
{
    public class Menu
    {
        readonly List<MenuItem> items = new List<MenuItem>();

        public string MenuTitle { get; }
        public string MenuSubtitle { get; }
        public bool Visible { get; private set; }

        public delegate void ItemSelectEvent(Menu menu, MenuItem menuItem, int itemIndex);
        public event ItemSelectEvent OnItemSelect;

        public Menu(string name, string subtitle)
        {
            MenuTitle = name;
            MenuSubtitle = subtitle;
        }

        public void AddMenuItem(MenuItem item) => items.Add(item);
        public void ClearMenuItems() => items.Clear();
        public List<MenuItem> GetMenuItems() => items;
        public void OpenMenu() => Visible = true;
        public void CloseMenu() => Visible = false;

        /// <summary>The player picks an item: only an enabled item of an open menu is selected.</summary>
        public void SelectItem(int index)
        {
            if (Visible && index >= 0 && index < items.Count && items[index].Enabled)
                OnItemSelect?.Invoke(this, items[index], index);
        }
    }

    public class MenuItem
    {
        public string Text { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;

        public MenuItem(string text, string description = null)
        {
            Text = text;
            Description = description;
        }
    }

    public static class MenuController
    {
        public enum MenuAlignmentOption
        {
            Left,
            Right
        }

        public static readonly List<Menu> Menus = new List<Menu>();
        public static Control MenuToggleKey { get; set; }
        public static MenuAlignmentOption MenuAlignment { get; set; }
        public static bool EnableMenuToggleKeyOnController { get; set; }

        public static void AddMenu(Menu menu) => Menus.Add(menu);
    }
}

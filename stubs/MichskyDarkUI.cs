// Replacement for the Michsky Dark UI asset (Michsky.UI.Dark): the modal windows, panels, tabs and custom dropdown that the game calls; no rendering or animation.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

namespace Michsky.UI.Dark
{
    // A modal dialog: In shows it, Out hides it. The starting state is whatever the scene set up.
    public class ModalWindowManager : MonoBehaviour
    {
        // Whether the window is shown. A shown window's object is active; a hidden window fades out
        // but its object stays active, so it can still be found by name.
        public bool isOn { get; private set; }

        public void ModalWindowIn() { isOn = true; gameObject.SetActive(true); }

        public void ModalWindowOut() => isOn = false;
    }

    // Main menu panels: OpenPanel shows one panel object and hides the others; ClosePanel hides the
    // open one. currentPanelIndex is -1 while none is open.
    public class MainPanelManager : MonoBehaviour
    {
        [System.Serializable]
        public class PanelItem
        {
            public string panelName;
            public GameObject panelObject;
        }

        public List<PanelItem> panels = new List<PanelItem>();
        public int currentPanelIndex = -1;

        public void OpenPanel(int index)
        {
            for (int i = 0; i < panels.Count; i++)
                if (panels[i].panelObject != null) panels[i].panelObject.SetActive(i == index);
            currentPanelIndex = index;
        }

        public void ClosePanel()
        {
            if (currentPanelIndex >= 0 && currentPanelIndex < panels.Count && panels[currentPanelIndex].panelObject != null)
                panels[currentPanelIndex].panelObject.SetActive(false);
            currentPanelIndex = -1;
        }
    }

    // Tabs inside a panel: OpenFirstTab shows tab 0 and hides the rest.
    public class PanelTabManager : MonoBehaviour
    {
        [System.Serializable]
        public class PanelItem
        {
            public string panelName;
            public GameObject panelObject;
        }

        public List<PanelItem> panels = new List<PanelItem>();

        public void OpenFirstTab()
        {
            for (int i = 0; i < panels.Count; i++)
                if (panels[i].panelObject != null) panels[i].panelObject.SetActive(i == 0);
        }
    }

    // Dropdown with game-built items. Disabled items keep their index but are not listed and cannot
    // be chosen. The shown text is the item's LocalizedString when set, else its itemName.
    public class CustomDropdown : MonoBehaviour
    {
        [System.Serializable]
        public class Item
        {
            public string itemName;
            public Sprite itemIcon;
            public LocalizedString LocalizedString;
            public bool enabled = true;
            public UnityEvent OnItemSelection = new UnityEvent();
        }

        public List<Item> dropdownItems = new List<Item>();
        public int selectedItemIndex;

        // Stand-in only: the rows the list shows after SetupDropdown (the enabled items, in order).
        public List<Item> shownItems { get; } = new List<Item>();
        // Stand-in only: the text of the selected item as the closed dropdown shows it.
        public string shownText { get; private set; }

        public void SetupDropdown()
        {
            shownItems.Clear();
            foreach (Item item in dropdownItems)
                if (item != null && item.enabled) shownItems.Add(item);
            if (dropdownItems.Count > 0) ShowSelected(dropdownItems[selectedItemIndex]);
        }

        // Stand-in only: what clicking a row does. Ignored for a disabled item; otherwise the item
        // becomes the selected one and then its OnItemSelection runs.
        public bool SelectItem(int index)
        {
            if (index < 0 || index >= dropdownItems.Count || !dropdownItems[index].enabled) return false;
            selectedItemIndex = index;
            ShowSelected(dropdownItems[index]);
            dropdownItems[index].OnItemSelection?.Invoke();
            return true;
        }

        void ShowSelected(Item item) =>
            shownText = item.LocalizedString != null && !item.LocalizedString.IsEmpty ? item.LocalizedString.GetLocalizedString() : item.itemName;
    }
}

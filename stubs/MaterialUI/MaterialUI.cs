// Stand-in for MaterialUI: the button, checkbox and dropdown a debug row uses.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MaterialUI
{
    public class MaterialButton : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class MaterialCheckbox : MonoBehaviour
    {
        [SerializeField] protected Toggle _toggle;

        public Toggle toggle
        {
            get { if (_toggle == null) _toggle = GetComponent<Toggle>(); return _toggle; }
        }
    }

    public class MaterialDropdown : MonoBehaviour
    {
        public OptionDataList optionDataList = new OptionDataList();
        public int currentlySelected;
        public UnityEvent<int> onItemSelected = new UnityEvent<int>();

        public void Select(int selectedItemIndex, bool submitted = false)
        {
            currentlySelected = selectedItemIndex;
            if (submitted) onItemSelected.Invoke(selectedItemIndex);
        }
    }

    public class OptionData
    {
        public string text;
    }

    public class OptionDataList
    {
        public List<OptionData> options = new List<OptionData>();
    }
}

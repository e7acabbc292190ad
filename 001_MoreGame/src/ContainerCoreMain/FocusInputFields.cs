using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ContainerCoreMain
{
    /// <summary>
    /// On an InputField that starts with a prompt as its text: the first tap clears the prompt.
    /// </summary>
    public class FocusInputFields : MonoBehaviour, IPointerClickHandler
    {
        bool focused;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!focused)
            {
                focused = true;
                GetComponent<InputField>().text = string.Empty;
            }
        }
    }
}

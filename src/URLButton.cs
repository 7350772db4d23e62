/*
 * Opens url on pointer click only while the required Button is interactable; the Button lookup
 * goes through the cache.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class URLButton : CacheBehaviour, IPointerClickHandler
{
    public string url;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if(GetComponent<Button>().interactable)
            Application.OpenURL(url);
    }
}

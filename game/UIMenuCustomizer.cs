using UnityEngine;

/// <summary>
/// Callbacks for each menu page element; index identifies the element within the page.
/// </summary>
public interface UIMenuCustomizer {
    void OnShowPageElements(MenuPage page, int index);
    void OnPageElementsInited(MenuPage page, int index);
    void OnHidePageElements(MenuPage page, int index);
    void OnMenuOpened();
    void OnMenuClosed();
}

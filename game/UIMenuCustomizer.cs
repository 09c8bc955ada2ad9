using UnityEngine;

/// <summary>
/// Callbacks for menu page changes and menu open/close; index is the page's index in UIMenu.Pages.
/// </summary>
public interface UIMenuCustomizer {
    void OnShowPageElements(MenuPage page, int index);
    void OnPageElementsInited(MenuPage page, int index);
    void OnHidePageElements(MenuPage page, int index);
    void OnMenuOpened();
    void OnMenuClosed();
}

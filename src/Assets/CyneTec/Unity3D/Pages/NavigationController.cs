using System.Collections;
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// Shows one page at a time and keeps the pages left behind, each with the argument it was
    /// shown with, so GoBack shows them again the same way.
    /// </summary>
    public class NavigationController
    {
        private readonly Stack<KeyValuePair<PageBase, object>> _backStack = new Stack<KeyValuePair<PageBase, object>>();
        private object _currentArg;

        public NavigationController(PageBase startPage)
        {
            Show(startPage, null);
        }

        public PageBase CurrentPage { get; private set; }

        public void NavitageTo(PageBase page, object arg = null)
        {
            Hide(CurrentPage);
            _backStack.Push(new KeyValuePair<PageBase, object>(CurrentPage, _currentArg));
            Show(page, arg);
        }

        /// <summary>
        /// Closes the current page's newest popup if it has one, otherwise returns to the previous
        /// page. Nothing happens on the first page.
        /// </summary>
        public void GoBack()
        {
            var popUps = CurrentPage.PopUps;
            if (popUps.Count > 0)
            {
                var popUp = popUps[popUps.Count - 1];
                popUps.RemoveAt(popUps.Count - 1);
                UnityEngine.Object.Destroy(popUp.gameObject);
                return;
            }
            if (_backStack.Count == 0)
            {
                return;
            }
            Hide(CurrentPage);
            var previous = _backStack.Pop();
            Show(previous.Key, previous.Value);
        }

        private static void Hide(PageBase page)
        {
            page.OnNavigatedFrom();
            page.gameObject.SetActive(false);
            page.OnNavigatedFromCompleted();
        }

        private void Show(PageBase page, object arg)
        {
            CurrentPage = page;
            _currentArg = arg;
            page.gameObject.SetActive(true);
            page.OnNavigatedTo(arg);
            page.StartCoroutine(CompleteNavigation(page));
        }

        /// <summary>
        /// Waits one frame: the page's Start runs first on that frame.
        /// </summary>
        private static IEnumerator CompleteNavigation(PageBase page)
        {
            yield return null;
            page.OnNavigatedToCompleted();
        }
    }
}

// Stand-in for HorizontalScrollSnap of the Unity UI Extensions package: a paged horizontal
// scroll whose pages are the children of its content.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        // The scroll's content, which holds the pages (set by the scene).
        public GameObject content;

        // The page in view.
        public int _currentPage;

        // Puts the page last under content.
        public void AddChild(GameObject page)
        {
            page.transform.SetParent(content.transform);
            UpdateLayout();
        }

        // Pages have no screen positions here, so there is nothing to lay out.
        public void UpdateLayout()
        {
        }
    }
}

// Stand-in for HorizontalScrollSnap of the Unity UI Extensions package: a paged horizontal
// scroll whose pages are the children of its content.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        // The scroll's content, which holds the pages (set by the scene).
        public GameObject content;

        // The page in view.
        public int _currentPage;

        // The pages, as of the last UpdateLayout.
        public GameObject[] ChildObjects = new GameObject[0];

        // Puts the page last under content.
        public void AddChild(GameObject page)
        {
            page.transform.SetParent(content.transform);
            UpdateLayout();
        }

        // Reads the pages again from content's children.
        public void UpdateLayout()
        {
            List<GameObject> pages = new List<GameObject>();
            Transform holder = content.transform;
            for (int i = 0; i < holder.childCount; i++)
            {
                pages.Add(holder.GetChild(i).gameObject);
            }
            ChildObjects = pages.ToArray();
        }
    }
}

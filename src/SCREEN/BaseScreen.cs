/*
 * Show activates and Hide deactivates the GameObject this component is on; both are virtual, so a
 * screen can override them.
 */
using UnityEngine;

namespace SCREEN
{
    namespace UI
    {
        // 界面基类：显示与隐藏
        public class BaseScreen : MonoBehaviour
        {
            public virtual void Show()
            {
                gameObject.SetActive(true);
            }

            public virtual void Hide()
            {
                gameObject.SetActive(false);
            }
        }
    }
}

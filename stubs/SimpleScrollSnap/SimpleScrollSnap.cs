// Stands in for Simple Scroll-Snap (DanielLochner.Assets.SimpleScrollSnap), the customized copy
// the game uses (with topMargin/bottomMargin). The panels are the children of `content`; they
// all stay as they are (the real one lays them side by side); the host's screen shows only the
// current one. GoToPanel picks the target panel and fires onPanelSelecting, onPanelSelected and
// onPanelChanging at once; the snap arrives on the next Update, where CurrentPanel becomes the
// target and onPanelChanged fires. The pagination's toggles stand for the panels in order: one
// turned on goes to its panel, and a panel picked any other way turns its toggle on.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class SimpleScrollSnap : MonoBehaviour
    {
        // The panels' parent; when unset, the child "Content" (or "Viewport/Content"), else the first child.
        public RectTransform content;
        public int startingPanel = 0;
        public float topMargin;
        public float bottomMargin;
        public GameObject pagination;

        public UnityEvent onPanelSelecting = new UnityEvent();
        public UnityEvent onPanelSelected = new UnityEvent();
        public UnityEvent onPanelChanging = new UnityEvent();
        public UnityEvent onPanelChanged = new UnityEvent();

        private bool initialised;
        private bool moving;
        private int currentPanel;
        private int targetPanel;

        public int CurrentPanel { get { Init(); return currentPanel; } }
        public int TargetPanel { get { Init(); return targetPanel; } }
        public int NumberOfPanels
        {
            get
            {
                Transform c = Content;
                return c == null ? 0 : c.childCount;
            }
        }

        private Transform Content
        {
            get
            {
                if (content != null) return content;
                Transform c = transform.Find("Content");
                if (c == null) c = transform.Find("Viewport/Content");
                if (c == null && transform.childCount > 0) c = transform.GetChild(0);
                return c;
            }
        }

        // What the viewport hides (for the host's screen): every panel but the current one.
        internal static bool OffScreen(GameObject panel)
        {
            Transform content = panel.transform.parent;
            SimpleScrollSnap snap = content == null ? null : content.gameObject.GetComponentInParent<SimpleScrollSnap>();
            return snap != null && snap.Content == content && content.GetChild(snap.CurrentPanel) != panel.transform;
        }

        private void Awake()
        {
            Init();
            for (int i = 0; pagination != null && i < pagination.transform.childCount; i++)
            {
                int panel = i;
                pagination.transform.GetChild(i).GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) GoToPanel(panel); });
            }
        }

        private void Init()
        {
            if (initialised) return;
            initialised = true;
            currentPanel = targetPanel = Clamp(startingPanel);
        }

        private int Clamp(int index)
        {
            int n = NumberOfPanels;
            if (index >= n) index = n - 1;
            if (index < 0) index = 0;
            return index;
        }

        public void GoToPanel(int panelNumber)
        {
            Init();
            if (NumberOfPanels == 0) return;
            targetPanel = Clamp(panelNumber);
            if (pagination != null) pagination.transform.GetChild(targetPanel).GetComponent<Toggle>().SetIsOnWithoutNotify(true);
            moving = true;
            onPanelSelecting.Invoke();
            onPanelSelected.Invoke();
            onPanelChanging.Invoke();
        }

        /// <summary>A swipe to the next / previous panel.</summary>
        public void GoToNextPanel() => GoToPanel(targetPanel + 1);
        public void GoToPreviousPanel() => GoToPanel(targetPanel - 1);

        private void Update()
        {
            if (!moving) return;
            moving = false;
            currentPanel = targetPanel;
            onPanelChanged.Invoke();
        }
    }
}

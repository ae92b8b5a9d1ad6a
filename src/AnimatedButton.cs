/*
 * A UI button that fires on pointer down rather than on release. A left press on an interactable,
 * active object sets the Animator's Pressed trigger, and onClick is raised 0.1 seconds later.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine;
public class AnimatedButton : UIBehaviour, IPointerDownHandler
{
    private Animator m_animator;
    public bool interactable = true;
    [System.Serializable]
    public class ButtonClickEvent : UnityEvent { }
    [SerializeField]
    private ButtonClickEvent m_OnClick = new ButtonClickEvent();

    protected override void Start()
    {
        base.Start();
        m_animator = GetComponent<Animator>();
    }

    public ButtonClickEvent onClick
    {
        get { return m_OnClick; }
        set { m_OnClick = value; }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left || !interactable)
            return;

        Press();
    }

    private void Press()
    {
        if (!IsActive())
            return;

        m_animator.SetTrigger("Pressed");
        // The delayed call is found by method name, so renaming InvokeOnClickAction stops the
        // click from firing.
        Invoke("InvokeOnClickAction", 0.1f);
    }

    private void InvokeOnClickAction()
    {
        m_OnClick.Invoke();
    }

    public void HideBtn()
    {
        gameObject.SetActive(false);
    }

    public void ActiveBtn()
    {
        // Only restores interactable; a button hidden by HideBtn stays inactive.
        gameObject.GetComponent<AnimatedButton>().interactable = true;
    }
}

/*
 * Popup with a message and two buttons. ShowMessage fades it in, and after either button it runs
 * the caller's handler, fades out and destroys itself one second later. The setters return the
 * popup, so callers can chain them before ShowMessage.
 */
using UnityEngine;

public class TwoButtonPopup : MonoBehaviour
{
    public UILabel messageLabel;
    public UILabel positiveButtonLabel;
    public UIButton positiveButton;
    public UIButton negativeButton;
    public TweenAlpha tweenAlpha;
    public delegate void RightButtonDelegate();
    public delegate void NegativeButtonDelegate();
    private RightButtonDelegate positiveButtonDelegate;
    public NegativeButtonDelegate negativeButtonDelegate;

    void Start()
    {
        // NGUI finds these handlers by method name, so renaming the click methods breaks the
        // buttons; Set replaces any onClick handlers that the prefab already had.
        EventDelegate okButtonDelegate = new EventDelegate(this, "PositiveButtonClick");
        EventDelegate.Set(positiveButton.onClick, okButtonDelegate);
        EventDelegate negativeButtonDelegate = new EventDelegate(this, "NegativeButtonClick");
        EventDelegate.Set(negativeButton.onClick, negativeButtonDelegate);
    }

    public void ClosePopup()
    {
        tweenAlpha.PlayReverse();
        // The one-second delay leaves time for the reverse fade before the object is destroyed.
        Destroy(this.gameObject, 1f);
    }

    public TwoButtonPopup SetPositiveButtonText(string text)
    {
        positiveButtonLabel.text = text;
        return this;
    }

    public TwoButtonPopup SetNegativeButtonDelegate(NegativeButtonDelegate @delegate)
    {
        // Handlers are combined, so calling a setter twice makes one click run both handlers.
        negativeButtonDelegate += @delegate;
        return this;
    }

    public TwoButtonPopup SetPositiveButtonDelegate(RightButtonDelegate @delegate)
    {
        positiveButtonDelegate += @delegate;
        return this;
    }

    private void PositiveButtonClick()
    {
        if (positiveButtonDelegate != null)
            positiveButtonDelegate();
        // Closes even without a handler, so a popup with no delegates simply dismisses itself.
        ClosePopup();
    }

    private void NegativeButtonClick()
    {
        if (negativeButtonDelegate != null)
            negativeButtonDelegate();
        ClosePopup();
    }

    public void ShowMessage(string msg)
    {
        messageLabel.text = msg;
        tweenAlpha.PlayForward();
    }

}

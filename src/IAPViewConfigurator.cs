using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class IAPViewConfigurator : MonoBehaviour
{
    public IAPKind Kind;
    public StampController Stamp;
    public Text title;
    public Text subtitle;
    public Text price;

    public ParticleSystem particles;
    public Animator animator;

    public enum IAPKind
    {
        Normal,
        BestDeal,
        MostValue,
    }

    public void ConfigureView(string title, string subtitle, string price)
    {
        if (title != null)
        {
            this.title.text = title;
        }

        if (subtitle != null)
        {
            if (subtitle == "+0")
            {
                this.subtitle.text = string.Empty;
            }
            else
            {
                this.subtitle.text = subtitle;
            }
        }

        if (price != null)
        {
            this.price.text = price;
        }

        switch (Kind)
        {
            case IAPKind.BestDeal:
                Stamp.ConfigureAsBestDeal();
                PlayEffects();
                break;
            case IAPKind.MostValue:
                Stamp.ConfigureAsMostValue();
                PlayEffects();
                break;
            case IAPKind.Normal:
                Stamp.ConfigureAsNormal();
                break;
            default:
                Stamp.ConfigureAsNormal();
                break;
        }
    }

    private void PlayEffects()
    {
        if (Kind == IAPKind.BestDeal || Kind == IAPKind.MostValue)
        {
            if (particles != null)
            {
                particles.Play();
            }
            if (animator != null)
            {
                animator.enabled = true;
                animator.Play("Bounce");
            }
        }
    }

    private void StopEffects()
    {
        if (Kind == IAPKind.BestDeal || Kind == IAPKind.MostValue)
        {
            if (particles != null)
            {
                particles.Stop();
            }

            if (animator != null)
            {
                animator.enabled = false;
            }
        }
    }

    private void WindowPreHideHandler(Window window, bool forward)
    {
        StopEffects();
    }

    private void OnDisable()
    {
        StopEffects();

        if (Singleton<WindowManager>.IsInstanceValid)
        {
            Singleton<WindowManager>.Instance.OnWindowPreHide -= WindowPreHideHandler;
        }
    }

    private void OnEnable()
    {
        PlayEffects();

        if (Singleton<WindowManager>.Instance != null)
        {
            Singleton<WindowManager>.Instance.OnWindowPreHide += WindowPreHideHandler;
        }
    }
}

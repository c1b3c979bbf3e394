/*
 * The heart reward at the end of a mini-game. The hearts are credited at once through the heart
 * panel (which flies a "+count" label and saves the new total), the panel fades in to show the
 * total, and onComplete runs when it is shown.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

public static class HeartEffectPanel
{
    public static void ShowEffect(int count, HeartPanel heartPanel, TweenDelegate.TweenCallback onComplete)
    {
        heartPanel.Plus(count);
        heartPanel.Show(onComplete);
    }
}

// Stand-ins for outside services: DOTween (tweening, with no clock: a move lands at once),
// AppMetrica (analytics: events are printed) and the ad network (Acme.Advertise: requests are
// printed and no ad is ever shown).
using System;
using Acme.Advertise.Enums;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public Tween OnComplete(TweenCallback action)
        {
            action();
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            target.localPosition = endValue;
            return new Tween();
        }
    }
}

public static class AppMetrica
{
    public enum AppMetricaEvents
    {
        StartLevel,
        CompleteLevel
    }

    public static void SendEventJson(AppMetricaEvents name, string json)
    {
        Console.WriteLine($"[analytics] {name} {json}");
    }
}

namespace Acme.Advertise.Enums
{
    public enum AdvertiseKind
    {
        Fullscreen
    }

    public enum AdvertiseResult
    {
        NotShown
    }
}

namespace Acme.Advertise
{
    public class PaidAdvertise
    {
        public void Preload(AdvertiseKind kind)
        {
            Console.WriteLine($"[ads] preload {kind}");
        }

        public void Show(AdvertiseKind kind, Action<AdvertiseResult> onComplete)
        {
            Console.WriteLine($"[ads] show {kind}: no ad network, none shown");
            onComplete(AdvertiseResult.NotShown);
        }
    }
}

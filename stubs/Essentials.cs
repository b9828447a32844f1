// Stand-in for Xamarin.Essentials' MainThread, whose plain .NET build throws: the host has one
// thread, so the action runs at once.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}

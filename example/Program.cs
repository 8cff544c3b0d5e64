// The platform head's part, and no more: create the App, print the title of the page shown and,
// where a saved login signs in by itself, wait for the page that follows and print its title too.
using System;
using System.Threading;
using Xamarin.Forms;

static class Program
{
    static string Shown()
    {
        var page = (Application.Current.MainPage as NavigationPage)?.CurrentPage ?? Application.Current.MainPage;
        return page == null ? null : page.Title ?? page.GetType().Name;
    }

    static void Main()
    {
        new SeldeRa.App();
        var first = Shown();
        Console.WriteLine(first);
        if (!string.IsNullOrEmpty(SeldeRa.Helpers.Settings.userName))
        {
            var firstPage = Application.Current.MainPage;
            for (var waited = 0; waited < 15000 && Application.Current.MainPage == firstPage; waited += 100) Thread.Sleep(100);
            if (Application.Current.MainPage != firstPage) Console.WriteLine(Shown());
        }
    }
}

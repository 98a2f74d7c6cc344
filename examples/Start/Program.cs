// The app's start, with the Android stand-in doing Android's part and no more: it creates the Application
// (MainApplication.OnCreate), starts the launcher activity (SplashActivity) and prints the screen the app reached.
// The app talks to the server at MELVALIO_API_URL (start stubs/Server first, see README.md).
using System;
using Android.App;
using Melvalio.Android;

StandIn.CreateApplication<MainApplication>();
StandIn.StartLauncher();
StandIn.RunUntil(() => !(StandIn.CurrentActivity is SplashActivity));
Console.WriteLine(StandIn.CurrentActivity?.GetType().Name ?? "no screen");

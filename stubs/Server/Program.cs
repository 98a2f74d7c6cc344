// Stand-in for the Melvalio web API, its SSO token service and the Azure mobile-service tables:
// `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`.
Melvalio.Stubs.Server.MelvalioServer.Create(args).Run();

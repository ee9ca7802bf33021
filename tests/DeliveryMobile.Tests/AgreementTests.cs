using Android.StandIn;

namespace DeliveryMobile.Tests;

public class AgreementTests
{
    const string Agreement = "Я согласен на обработку персональных данных";

    // The server's config asks for a user agreement: at the first start it is shown over the main screen,
    // and once accepted it is stored and not asked again.
    [Fact]
    public void UserAgreementAcceptedAtFirstStart()
    {
        using var s = AppSession.Start(pickRegion: false, serverUp: false);
        // No connection at first: the start offers to retry, by then the server is up.
        s.StartServer();
        s.Server.Config["userAgreement"] = Agreement;
        s.Tap("btnOk");
        s.WaitFor(() => Device.FindView("vContent") != null, 30);
        s.TapItem("vContent", 0);

        s.WaitFor(() => Device.FindView("btnAccept") != null, 30);
        Assert.Contains(Agreement, s.Screen);
        s.Tap("btnAccept");

        Assert.Null(s.Find<Android.Views.View>("btnAccept"));
        Assert.Equal(Agreement, AppSettings.UserAgreement);
    }
}

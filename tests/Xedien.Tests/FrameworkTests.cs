using System.Threading;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
	// A request still pending after EGHttpConfig.m_fHttpTimeOut fails through OnHttpRequestFailed, and
	// its reply, arriving later, is ignored.
	[Fact]
	public void PendingRequestTimesOut()
	{
		RegisterForm form = Levels.BuildLogin().GetComponentInChildren<RegisterForm>();
		form.m_accountInput.text = "late" + EngineHost.DeviceId.Substring(0, 8);
		form.m_passInput.text = form.m_confirmPassInput.text = "secret";

		Monitor.Enter(Server.Lock);		// the server answers nothing meanwhile
		try
		{
			form.SendMessage("OnRegisterClick");
			for (int i = 0; i < 32; i++)
				EngineHost.Frame(1f);
		}
		finally
		{
			Monitor.Exit(Server.Lock);
		}
		EngineHost.RunUntil(() => false, 2f);

		Assert.Equal("Popup_NetworkFailed", Dialog().key);
		Assert.Null(Object.FindObjectOfType(typeof(DangTai)));
		Assert.Equal("", EGHttpResponse.instance.m_accessToken ?? "");	// no login followed the late reply
	}
}

using Xunit;
using Xunit.Abstractions;

public class ScratchTests
{
	private readonly ITestOutputHelper m_Out;
	public ScratchTests(ITestOutputHelper o) { m_Out = o; }

	[Fact]
	public void Scratch()
	{
		Harness h = new Harness();
		h.StartSinglePlayer();
		m_Out.WriteLine("state " + h.Main.State + " level " + h.Details.Level + " score " + h.Details.Score);
		for (int i = 0; i < 40; i++)
		{
			h.Wait(1);
			m_Out.WriteLine("t" + i + " state " + h.Main.State + " score " + h.Details.Score + " moles " + h.Details.LevelMoleCount + " missed " + h.Details.MolesMissed + " lives " + h.Details.LivesDefender);
		}
	}
}

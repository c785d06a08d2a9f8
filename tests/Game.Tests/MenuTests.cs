using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class MenuTests : EngineTest
{
	// A2: any key fades the title and brings in the menu prefab; arrows wrap the highlight, the
	// second jump key opens a linked pane, Escape goes back to the parent, then to the title.
	[Fact]
	public void TitleOpensMenuThatNavigatesAndGoesBack()
	{
		MenuKit.GameMaster();
		menuPane main = MenuKit.Pane("MainMenu");
		main.gameObject.tag = "GUI";
		menuPane options = MenuKit.Pane("Options", main.transform);
		MenuKit.Entry<menuElement>(options, "Sound");
		options.menuParent = main;
		MenuKit.Entry<menuElement>(main, "Play");
		MenuKit.Entry<SwitchUserElement>(main, "User");
		menuElement link = MenuKit.Entry<menuElement>(main, "Options");
		link.bMenuLinker = true;
		link.mPane = options;
		MenuKit.Prefab(main);

		var title = new Material();
		title.SetFloat("_HeadVis", 1f);
		MenuLoader loader = Make<MenuLoader>("Title", l =>
		{
			l.gameObject.AddComponent<AudioSource>();
			l.title = l.gameObject.AddComponent<MeshRenderer>();
			l.titleTrans = title;
			l.titleOpaque = new Material();
			l.mainMenu = main.gameObject;
		});
		PlayerLoop.Step(1);

		MenuKit.Press(KeyCode.K);
		PlayerLoop.Step(20);
		menuPane pane = loader.mPane;
		Assert.NotNull(pane);
		Assert.Equal(ShadowCastingMode.Off, loader.title.shadowCastingMode);
		menuPane sub = pane.menuElements[2].mPane;
		pane.InputOn(); // the swoop-in animation's event

		MenuKit.Press(KeyCode.UpArrow);
		Assert.Equal(2, pane.menuIndex);
		MenuKit.Press(KeyCode.DownArrow);
		Assert.Equal(0, pane.menuIndex);
		MenuKit.Press(KeyCode.UpArrow);
		MenuKit.Press(KeyCode.Space);
		Assert.True(pane.menuAnim.GetBool("SwoopOut"));
		Assert.True(sub.menuAnim.GetBool("SwoopIn"));

		pane.InputOff();
		sub.InputOn();
		MenuKit.Press(KeyCode.Escape);
		Assert.True(sub.menuAnim.GetBool("SwoopOut"));
		Assert.True(pane.menuAnim.GetBool("SwoopIn"));

		sub.InputOff();
		pane.InputOn();
		MenuKit.Press(KeyCode.Escape);
		Assert.True(pane.menuAnim.GetBool("SwoopOut"));
		PlayerLoop.Step(20);
		Assert.Equal(ShadowCastingMode.On, loader.title.shadowCastingMode);
	}
}

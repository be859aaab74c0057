using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	[Fact]
	public void Placeholder()
	{
		Scenes.Setup();
		Host.LoadLevel("Titlescreen");
		Assert.Equal("v1.96 Alpha", GameObject.Find("VersionText").GetComponent<GUIText>().text);
	}
}

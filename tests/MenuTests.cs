using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void PlayStartsLevelOneInTheGameScene()
    {
        Play();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Find("Panel/Mains/W1D").activeInHierarchy);
        Assert.Empty(Engine.errors);
    }
}

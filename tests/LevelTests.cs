using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void AlternatorGoesToItsEndWaitsAndComesBack()
    {
        GameObject g = Obj("Platform");
        Add<Alternator>(g, "startingPos", new Vector3(0, 0, 0), "endingPos", new Vector3(2, 0, 0), "speed", 4f, "waitTime", 0.5f);
        Engine.Run(1.2f);
        Assert.Equal(new Vector3(2, 0, 0), g.transform.position);
        Engine.Run(1.2f);
        Assert.Equal(Vector3.zero, g.transform.position);
        Engine.Run(0.8f);
        Assert.Equal(new Vector3(2, 0, 0), g.transform.position);
    }
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Scene;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test begins as a new run: an empty scene, nothing saved, time running, no input.
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Scenes.Clear();
        Application.isPlaying = true;
        Application.LoadLevel(0);
        Host.Frame();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.axes.Clear();
    }

    protected static GameObject Field(object script, string name) => (GameObject)script.GetType().GetField(name).GetValue(script);

    // What the game printed while the action ran.
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // The host delivering a trigger: the script's object enters another object with this tag.
    protected static GameObject Touch(Component script, string tag)
    {
        GameObject other = Scene.Thing(tag, tag);
        script.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        return other;
    }

    // The only way "Ad Free" is saved: bought through Purchaser, with the store approving at this call.
    protected static void BuyAdFree()
    {
        Purchaser purchaser = new GameObject("Store").AddComponent<Purchaser>();
        Frames(1);
        StandInStore.ApproveNextPurchase();
        purchaser.BuyNonConsumable();
    }

    protected static Collisions Level(int number, int keys)
    {
        GameObject ball = Scene.Thing("Ball", "Player");
        Collisions level = Scene.Build<Collisions>(ball);
        level.Player = ball;
        level.levelNumber = number;
        level.totalKeys = keys;
        Frames(1);
        return level;
    }

    protected static void AssertRotation(Quaternion expected, Quaternion actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
        Assert.Equal(expected.w, actual.w, 3);
    }
}

/*
 * Boots in demo mode and checks three things: the demo menu starts level_01 without creating a
 * save folder, E pressed during the intro still lets the menu appear with level_01 selected, and
 * cancel quits.
 */
using System.IO;
using Headless;
using Rewired;
using Xunit;

public class DemoTests : MenuTest
{
    [Fact]
    public void The_demo_menu_starts_its_level_and_saves_nothing()
    {
        Boot(demoMode: true);
        Assert.Equal("demo_menu", Engine.SceneName);
        Assert.Equal("level_01", Selected);

        Press(KeyboardKeyCode.Return);

        Assert.Equal("level_01", Engine.SceneName);
        Assert.False(Directory.Exists(SaveFolder));
    }

    [Fact]
    public void The_options_key_during_the_intro_leaves_the_menu_to_appear()
    {
        Scenes.Register(demoMode: true);
        Engine.LoadScene(Scenes.Boot);
        // The loop allows up to 600 frames for the boot to reach the demo menu.
        for (int i = 0; i < 600 && Engine.SceneName != "demo_menu"; i++) Engine.Frame();
        Press(KeyboardKeyCode.E);
        // Four seconds pass after the options key so that the menu can appear.
        Engine.Seconds(4);

        Assert.Equal("level_01", Selected);
        Press(KeyboardKeyCode.Return);
        Assert.Equal("level_01", Engine.SceneName);
    }

    [Fact]
    public void Cancel_in_the_demo_menu_quits()
    {
        Boot(demoMode: true);
        Press(KeyboardKeyCode.Backspace);

        Assert.True(Engine.QuitRequested);
    }
}

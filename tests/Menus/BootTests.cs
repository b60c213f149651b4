/*
 * Checks start-up: the boot scene running into the main menu, options loaded from a save, the
 * first language taken from the system, and the title screen's press-start rules. The system
 * language is fed through the environment variable named by Application.LanguageVariable, which is
 * set only around Boot and cleared again afterwards.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.Save_System;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;

public class BootTests : MenuTest
{
    [Fact]
    public void Pause_speeds_up_the_logos_and_the_main_menu_opens_with_the_default_options()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Boot);
        // Escape hurries the logos, so the main menu is up within 2.1 seconds.
        Press(KeyboardKeyCode.Escape);
        Engine.Seconds(2.1f);

        Assert.Equal("main_menu", Engine.SceneName);
        Assert.Equal(10, OptionsManager.MasterVolume);
        Assert.Equal(SystemLanguage.English, OptionsManager.Language);
        // A freshly constructed KeyboardMap stands for the default layout.
        Assert.Equal(new KeyboardMap(), OptionsManager.KeyboardMap);
    }

    [Fact]
    public void Saved_options_are_loaded_at_boot()
    {
        SaveOptions(new OptionsData { language = SystemLanguage.Spanish, masterVolume = 4, musicVolume = 10, sfxVolume = 10 });

        Boot();

        Assert.Equal(4, OptionsManager.MasterVolume);
        // The Spanish save shows up as the Spanish label on the New Game button.
        Assert.Equal("Nueva partida", Find<TextMeshProUGUI>("New Game").text);
    }

    [Theory]
    [InlineData(SystemLanguage.Chinese, SystemLanguage.ChineseSimplified)]
    [InlineData(SystemLanguage.Korean, SystemLanguage.English)]
    [InlineData(SystemLanguage.French, SystemLanguage.French)]
    public void The_first_language_is_the_system_one_when_the_game_has_it(SystemLanguage system, SystemLanguage expected)
    {
        System.Environment.SetEnvironmentVariable(Application.LanguageVariable, system.ToString());
        Boot();
        System.Environment.SetEnvironmentVariable(Application.LanguageVariable, null);

        Assert.Equal(expected, OptionsManager.Language);
    }

    [Fact]
    public void Start_loads_the_preloaded_scene_and_any_key_only_when_allowed()
    {
        foreach (bool anyKey in new[] { false, true })
        {
            // Resetting at the start of each pass makes the second run start from a fresh engine.
            Engine.Reset();
            Scenes.Register();
            Engine.RegisterScene("title", () =>
            {
                InputManager();
                Scenes.Modes();
                Scenes.Managers();
                Kit.Add<PressStart>(Kit.Obj("Press Start"), "sceneToLoad", "main_menu", "pressAnyButton", anyKey);
            });
            Engine.LoadScene("title");
            // Three frames let the title scene start before any key is read.
            Engine.Frame(3);

            // Z changes the scene only when pressAnyButton is set, while Return starts the game
            // either way.
            Press(KeyboardKeyCode.Z);
            Assert.Equal(anyKey ? "main_menu" : "title", Engine.SceneName);
            Press(KeyboardKeyCode.Return);
            Assert.Equal("main_menu", Engine.SceneName);
        }
    }
}

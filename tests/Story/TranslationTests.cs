/*
 * Checks translation and font switching against small tables built in code: two languages, English
 * and Japanese, and two keyed rows. Translations turns the rows into one table of keys plus one
 * table per language on the TranslationManager. Text makes a TextMeshPro whose Translator chooses
 * a font from a TranslatableFont asset. The tests set the language in three ways: through saved
 * options before Play, through OptionsManager.Language while playing, or through the language
 * environment variable together with Korean mode.
 */
using System;
using System.Linq;
using Assets.Scripts.Manager;
using Assets.Scripts.Translation;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;
using static Kit;

public class TranslationTests : LevelTest
{
    private static readonly SystemLanguage[] Languages = { SystemLanguage.English, SystemLanguage.Japanese };
    /// <summary>
    /// Each row holds a key, then its English text, then its Japanese text. The text columns follow
    /// the order of Languages.
    /// </summary>
    private static readonly string[][] Rows = { new[] { "LEVEL_NAME", "Mount Eternal", "永遠の山" }, new[] { "SIGN", "Keep out", "立入禁止" } };
    /// <summary>
    /// These are instance fields, so each test builds its own fonts, and the tests compare fonts by
    /// reference with Assert.Same.
    /// </summary>
    private readonly TMP_FontAsset latin = Asset<TMP_FontAsset>("Latin"), asian = Asset<TMP_FontAsset>("Asian");

    /// <summary>Sets the translation tables: each row is a key and its text in each of the languages, in order.</summary>
    private static void Translations(GameObject managers, SystemLanguage[] languages, params string[][] rows)
    {
        // Builds a table from one column of every row. Column 0, under SystemLanguage.Unknown,
        // becomes the keys table.
        LanguageTranslation Table(SystemLanguage language, int column)
        {
            LanguageTranslation table = Asset<LanguageTranslation>(language + " texts", "language", language);
            table.texts.AddRange(rows.Select(row => row[column]));
            return table;
        }
        // The index i of each language maps to column i + 1, so English, at index 0, gets "Mount
        // Eternal" and "Keep out".
        Fields(managers.GetComponent<TranslationManager>(), "keys", Table(SystemLanguage.Unknown, 0),
            "languagesScriptables", languages.Select((language, i) => Table(language, i + 1)).ToArray());
    }

    /// <summary>A text whose translator puts it in the font for the language: Latin for English and Spanish, Asian for Japanese.</summary>
    private TextMeshPro Text(string name, string key, bool onlyFont = false)
    {
        GameObject go = Obj(name);
        // The text starts as the key itself, and the Translator replaces it.
        TextMeshPro text = Add<TextMeshPro>(go, "m_text", key);
        TranslatableFont fonts = Asset<TranslatableFont>("Fonts");
        fonts.fonts = new[]
        {
            new TranslationFont { font = latin, languages = new[] { SystemLanguage.English, SystemLanguage.Spanish } },
            new TranslationFont { font = asian, lineSpacing = -10, languages = new[] { SystemLanguage.Japanese } },
        };
        // With setOnlyFont set, the translator changes only the font and keeps the text as it is.
        Add<Translator>(go, "translatableFont", fonts, "setOnlyFont", onlyFont);
        return text;
    }

    [Fact]
    public void The_saved_language_translates_the_level_and_its_dialogue_in_the_font_and_character_set_of_that_language()
    {
        // The saved option is set before Play, so the level starts in Japanese.
        Options(o => o.language = SystemLanguage.Japanese);
        TextMeshPro name = null, score = null;
        Play("level_01_classic", () =>
        {
            Translations(ClassicManagers(), Languages, Rows);
            Floor(0, 10);
            name = Text("Level Name", "LEVEL_NAME");
            // "000100" is not a key in the tables, and the test expects it to stay unchanged.
            score = Text("Score", "000100");
            Alex(2.5f);
            ClassicTalk(4, "SIGN");
        });

        Assert.Equal("永遠の山", name.text);
        Assert.Same(asian, name.font);
        Assert.Equal(-10, name.lineSpacing);
        Assert.Equal("000100", score.text);
        // Walking right for half a second from 2.5 reaches the classic dialogue at x 4.
        HoldFor(KeyboardKeyCode.RightArrow, 0.5f);
        Assert.Equal("立入禁止", ClassicBoxText.text);
        Assert.Equal(0.5f, ClassicBoxText.fontSize);
    }

    [Fact]
    public void A_change_of_language_translates_from_the_keys_sets_a_font_only_where_one_fits_and_falls_back_to_the_first_table()
    {
        TextMeshPro name = null, fontOnly = null;
        Dialogue sign = null;
        Play("level_01", () =>
        {
            Translations(Managers(), Languages, Rows);
            name = Text("Level Name", "LEVEL_NAME");
            fontOnly = Text("Player", "ALEX", onlyFont: true);
            sign = Talk(Obj("Sign"), DialogueTrigger.Pasive, "SIGN");
        });
        Assert.Equal("Mount Eternal", name.text);
        Assert.Same(latin, name.font);

        // The new language takes effect without running any frame: texts already in the scene and
        // the dialogue's line are retranslated at once.
        OptionsManager.Language = SystemLanguage.Japanese;
        Assert.Equal("永遠の山", name.text);
        Assert.Equal("立入禁止", sign.lines[0].text);
        Assert.Equal("ALEX", fontOnly.text);
        Assert.Same(asian, fontOnly.font);

        // French has no table, so the texts fall back to the first table, English. French is also
        // in no font entry, so the Asian font from Japanese stays.
        OptionsManager.Language = SystemLanguage.French;
        Assert.Equal("Mount Eternal", name.text);
        Assert.Equal("Keep out", sign.lines[0].text);
        Assert.Same(asian, name.font);
    }

    [Fact]
    public void In_korean_mode_a_korean_system_starts_the_game_in_korean()
    {
        // The variable named by Application.LanguageVariable is read during Play and cleared right
        // after, so later tests start without it.
        Environment.SetEnvironmentVariable(Application.LanguageVariable, SystemLanguage.Korean.ToString());
        Play("level_01", () =>
        {
            Managers();
            Fields(UnityEngine.Object.FindObjectOfType<KoreanMode>(), "enableKoreanMode", true);
        });
        Environment.SetEnvironmentVariable(Application.LanguageVariable, null);

        Assert.Equal(SystemLanguage.Korean, OptionsManager.Language);
    }
}

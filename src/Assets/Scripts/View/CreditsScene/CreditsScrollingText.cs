/*
 * Builds the whole credits text once at start and then scrolls it upward on its own, returning to
 * the main menu when the scroll reaches the bottom. Start fills the Text found under ScrollRect by
 * joining section strings in a fixed order, then puts the attached Scrollbar at 1, its top end.
 * Update lowers that value every frame until it is no longer above zero. Each section helper
 * returns rich text with size tags and ends in a separator, so the next section starts after a
 * gap. The nextSceneLoaded flag is the only state kept between frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsScrollingText : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Scrollbar units per second. The bar runs from 1 to 0, so at 0.01 the full scroll takes about
    /// 100 seconds whatever the frame rate, because Update multiplies this by Time.deltaTime.
    /// </summary>
    private const float SCROLL_VELOCITY = 0.01f;
    /// <summary>
    /// Rich-text font sizes: SUBLINE_SIZE for names and entries, TITLE_SIZE for section headings
    /// and large gaps, and BIG_TITLE_SIZE only for the game title in TextMainTitle.
    /// </summary>
    private const int SUBLINE_SIZE = 35;
    private const int TITLE_SIZE = 50;
    private const int BIG_TITLE_SIZE = 70; 
    #endregion

    #region Fields
    /// <summary>
    /// Indicates if the next scene is loaded.
    /// </summary>
    private bool nextSceneLoaded;
    #endregion

    #region Methods
    /// <summary>
    /// Using this for initialization.
    /// </summary>
    private void Start()
    {
        // The text is built first and the bar is then set to 1, the value Update starts counting
        // down from.
        this.TextInitialize();
        this.GetComponent<Scrollbar>().value = 1f;
    }

    /// <summary>
    /// Called on every frame.
    /// </summary>
    private void Update()
    {
        // Keeps scrolling while the value is above zero; any value at or below zero counts as the
        // end.
        if (this.GetComponent<Scrollbar>().value > 0)
        {
            this.GetComponent<Scrollbar>().value -= SCROLL_VELOCITY * Time.deltaTime;
        }
        else
        {
            // The else branch runs on every frame after the end is reached, so this flag makes
            // LoadMainMenu run just once while the scene change is in progress.
            if (!this.nextSceneLoaded)
            {
                this.nextSceneLoaded = true;
                LevelManager.Instance.LoadMainMenu(optionsButton: true);
            } 
        }
    }

    /// <summary>
    /// Initializes the text.
    /// </summary>
    private void TextInitialize()
    {
        // Finds the Text by hierarchy path through GameObject.Find, so an active object named
        // ScrollRect with a child named Text must exist in the scene when Start runs.
        var creditsText = GameObject.Find("ScrollRect/Text").GetComponent<Text>();
        // The first assignment replaces whatever the component held, and every later line appends
        // to it, so the call order below is the top-to-bottom order of the credits.
        creditsText.text = this.TextHeader();
        creditsText.text += this.TextMainTitle();
        creditsText.text += this.TextATeam();
        creditsText.text += this.TextGraphics();
        creditsText.text += this.TextMusic();
        creditsText.text += this.TextSound();
        creditsText.text += this.TextLocalization();
        creditsText.text += this.TextTesters();
        creditsText.text += this.TextSpecialThanks();
        creditsText.text += this.TextDisclaimer();
        // Each of the last four blocks (disclaimer, final thanks, final statement, OkMobbasta) is
        // followed by TextFooter's run of blank lines, which leaves a large empty gap after each
        // one.
        creditsText.text += this.TextFooter();
        creditsText.text += this.FinalThanks();
        creditsText.text += this.TextFooter();
        creditsText.text += this.FinalStatement();
        creditsText.text += this.TextFooter();
        creditsText.text += this.OkMobbasta();
        creditsText.text += this.TextFooter();
    }

    /// <summary>
    /// Text header.
    /// </summary>
    /// <returns>The header.</returns>
    private string TextHeader()
    {
        // Sixteen blank lines at title size form empty space above the game title, so the credits
        // begin some distance below the top of the content.
        return TextManager.SizedText(TITLE_SIZE, "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n");
    }

    /// <summary>
    /// Separators the title.
    /// </summary>
    /// <returns>The title.</returns>
    private string SeparatorTitle()
    {
        // Gap placed after whole sections: two line breaks at title size, taller than
        // SeparatorLine's two breaks at subline size, which is used between entries inside a
        // section.
        return TextManager.SizedText(TITLE_SIZE, "\n\n");
    }

    /// <summary>
    /// Separators the title.
    /// </summary>
    /// <returns>The title.</returns>
    private string SeparatorLine()
    {
        return TextManager.SizedText(SUBLINE_SIZE, "\n\n");
    }

    /// <summary>
    /// Text main title.
    /// </summary>
    /// <returns>The main title.</returns>
    private string TextMainTitle()
    {
        // The game title at the largest size, a gap, the project credit from TextManager at title
        // size, and another gap before the first team entry.
        return TextManager.SizedText(BIG_TITLE_SIZE, "DEALER'S LIFE") + 
               this.SeparatorTitle() + 
               TextManager.SizedText(TITLE_SIZE, TextManager.CreditsProjectBy()) +
               this.SeparatorTitle();
    }

    /// <summary>
    /// Text credits Drabelor
    /// </summary>
    /// <returns>The a team.</returns>
    private string TextATeam()
    {
        // Two entries, each a name heading ending in a newline and followed by its role line at
        // subline size. The smaller SeparatorLine divides the two entries and SeparatorTitle
        // closes the section.
        return TextManager.SizedText(TITLE_SIZE, "Alan 'Vector' Brooks\n") +
                                TextManager.SizedText(SUBLINE_SIZE, TextManager.CreditsSelvitra()) +
                                this.SeparatorLine() +
                                TextManager.SizedText(TITLE_SIZE, "Brian 'Quill' Harper\n") +
                                TextManager.SizedText(SUBLINE_SIZE, TextManager.CreditsWelnovio()) +
                                this.SeparatorTitle();
    }

    /// <summary>
    /// Text graphics.
    /// </summary>
    /// <returns>The graphics.</returns>
    private string TextGraphics()
    {
        // The heading is sized by SizedText, while the list is wrapped in a size tag built inline
        // from SUBLINE_SIZE, giving size 35. The closing tag must follow so that later text
        // returns to the default size.
        return TextManager.SizedText(TITLE_SIZE, TextManager.CreditsGraphicsBy() + "\n") +
               "<size=" + SUBLINE_SIZE + ">" +
               "Carla Dunn\nDiana Ford\nEmil Grant\n" +
               "</size>\n" +
               this.SeparatorTitle();
    }

    /// <summary>
    /// Text music.
    /// </summary>
    /// <returns>The music.</returns>
    private string TextMusic()
    {
        // Same layout as TextGraphics: a heading, then a size-tagged list of track credits, then
        // the license line and license address, all inside one size block.
        return TextManager.SizedText(TITLE_SIZE, TextManager.CreditsMusicBy() + "\n") +
            "<size=" + SUBLINE_SIZE + ">" +
            "Aces High - Kevin MacLeod (incompetech.com)\n" +
                    "Funkorama - Kevin MacLeod (incompetech.com)\n" +
                    "Funky Chunk - Kevin MacLeod (incompetech.com)\n" +
                    "Shaving Mirror - Kevin MacLeod (incompetech.com)\n" +
                    "Your Call - Kevin MacLeod (incompetech.com)\n" +
                    "Home Base Groove - Kevin MacLeod (incompetech.com)\n" +
                    "Winner Winner - Kevin MacLeod (incompetech.com)\n" +
                    "Pixel Peeker Polka - Kevin MacLeod (incompetech.com)\n" +
                    TextManager.CreditsLicense() +
                    "\nhttp://creativecommons.org/licenses/by/3.0/\n" +
                    "</size>\n" +
                    this.SeparatorTitle();
    }

    /// <summary>
    /// Text sound.
    /// </summary>
    /// <returns>The sound.</returns>
    private string TextSound()
    {
        // Each sound entry is a title-and-author line with its source address on the next line.
        // The last address ends with a newline so that the license line starts on a line of its
        // own.
        return TextManager.SizedText(TITLE_SIZE, TextManager.CreditsSoundBy() + "\n") +
                    "<size=" + SUBLINE_SIZE + ">" +
                    "Newspaper - Hana Sato" +
                    "\n(http://freesound.org/people/Hana%20Sato/sounds/212542/)" +
                    "\nGame sound correct - Quorvin" +
                    "\n(http://freesound.org/people/belltone777/sounds/72197/)" +
                    "\nError - Silent Falcon" +
                    "\n(http://freesound.org/people/Silent%20Falcon/sounds/142608/)" +
                    "\nJump2 - MarkHill07" +
                    "\n(http://freesound.org/people/MarkHill07/sounds/187024/)" +
                    "\nsh_shop_door_bell_openclose - Belltone777" +
                    "\n(http://freesound.org/people/belltone777/sounds/72197/)" +
                    "\nCash Register - Toyshed" +
                    "\n(http://freesound.org/people/toyshed/sounds/201159/)" +
                    "\nCue-scratch - Badgerdraw" +
                    "\n(http://freesound.org/people/Badgerdraw/sounds/160907/)" +
                    "\nScream_02 - Xvtn" +
                    "\n(http://freesound.org/people/xvtn/sounds/21324/)\n" +
                    TextManager.CreditsLicense() +
                    "\nhttp://creativecommons.org/licenses/by/3.0/\n" +
                    "</size>\n" +
                    this.SeparatorTitle();
    }

    /// <summary>
    /// Text localization.
    /// </summary>
    /// <returns>The localization.</returns>
    private string TextLocalization()
    {
        // Four language blocks, each made of a heading from TextManager and a size-tagged name
        // list. SeparatorLine goes between languages and SeparatorTitle only after the last one.
        return TextManager.SizedText(TITLE_SIZE, TextManager.CreditsSpanishLoc() + "\n") +
                        "<size=" + SUBLINE_SIZE + ">" +
                        "Pablo Ortega\n" +
                        "</size>\n" +
                        this.SeparatorLine() +
                        TextManager.SizedText(TITLE_SIZE, TextManager.CreditsGermanLoc() + "\n") +
                        "<size=" + SUBLINE_SIZE + ">" +
                        "Heike Brandt\n" +
                        "Tom Riley\n" +
                        "Jonas Keller\n" +
                        "</size>\n" +
                        this.SeparatorLine() +
                        TextManager.SizedText(TITLE_SIZE, TextManager.CreditsFrenchLoc() + "\n") +
                        "<size=" + SUBLINE_SIZE + ">" +
                        "Julien Morel\n" +
                        "Nadia Benali\n" +
                        "</size>\n" +
                        this.SeparatorLine() +
                        TextManager.SizedText(TITLE_SIZE, TextManager.CreditsPortugueseLoc() + "\n") +
                        "<size=" + SUBLINE_SIZE + ">" +
                        "Rui Tavares\n" +
                        "</size>\n" +
                        this.SeparatorTitle();
    }

    /// <summary>
    /// Text testers.
    /// </summary>
    /// <returns>The testers.</returns>
    private string TextTesters()
    {
        // Fifteen tester names in one size block. The string is split over three source lines only
        // for width and forms a single newline-separated list.
        return TextManager.SizedText(TITLE_SIZE, TextManager.CreditsAlphaTesters()  + "\n") +
                    "<size=" + SUBLINE_SIZE + ">" +
                    "Elena Bassi\nGiada Conti\nPaolo 'Rook' Ferri\nStefano 'Stef' Galli\nMatteo 'Matt' Costa\n" +
                    "Simone Greco\nDavide 'Nightowl' Fontana\nRoberto 'Robo' Marini\nFabrizio 'Bridge' Leone\nClaudio 'Drum' Ricci\n" +
                    "Enrico 'Copper' Villa\nPietro 'Ash' Neri\nSergio 'Wow' Benedetti\nRenato 'Jade' Caputo\nIvan Petrov\n" +
                    "</size>\n" +
                    this.SeparatorTitle();
    }

    /// <summary>
    /// Text special thanks.
    /// </summary>
    /// <returns>The special thanks.</returns>
    private string TextSpecialThanks()
    {
        // The first entry comes from TextManager, while the remaining names are fixed strings.
        return TextManager.SizedText(TITLE_SIZE, TextManager.CreditsSpecialThanks() + "\n") +
                    "<size=" + SUBLINE_SIZE + ">" +
                    TextManager.CreditsJohnOliver() + "\n" +
                    "Gino 'Flint' Parodi\n" +
                    "Aldo 'Zephyr' Moretti\n" +
                    "Bruno Testa\n" +
                    "Oscar Palma\n" +
                    "Dario 'Dex' Sala\n" +
                    "Nino 'Orbit' Pace\n" +
                    "Ugo 'Vex' Lombardi\n" +
                    "Tito 'Galeon' Rinaldi\n" +
                    "Ennio 'Bee' Farina\n" +
                    "Quillmaker\n" +
                    "Lajos Horvath\n" +
                    "Owen Marsh\n" +
                    "Vorlan\n" +
                    "Don Alfonso\n" +
                    "Victoria 'Vicky' R.\n" +
                    "</size>\n" +
                    this.SeparatorTitle();
    }

    /// <summary>
    /// Text disclaimer.
    /// </summary>
    /// <returns>The disclaimer.</returns>
    private string TextDisclaimer()
    {
        // A size block only, with no heading and no trailing separator; TextInitialize adds
        // TextFooter after it instead.
        return "<size=" + SUBLINE_SIZE + ">" +
                        TextManager.CreditsDisclaimer() + "\n</size>";
    }

    /// <summary>
    /// Text final thanks.
    /// </summary>
    /// <returns>The thanks.</returns>
    private string FinalThanks()
    {
        // FinalThanks, FinalStatement and OkMobbasta add no size tag of their own, so their text
        // uses the Text component's own font size unless the TextManager string carries one.
        return TextManager.CreditsBiggestThanks()  + "\n";
    }

    /// <summary>
    /// Final statement string.
    /// </summary>
    /// <returns>The drabelor motto string.</returns>
    private string FinalStatement()
    {
        return TextManager.CreditsDrabelorMotto()  + "\n";
    }

    /// <summary>
    /// Translation ok string.
    /// </summary>
    /// <returns>The ok cazzo string.</returns>
    private string OkMobbasta()
    {
        // Ends with four line breaks, and TextInitialize still appends one more TextFooter, so the
        // very end has the longest blank stretch (20 breaks against 17 after the earlier blocks).
        return TextManager.CreditsEnough() + "\n\n\n\n";
    }

    /// <summary>
    /// Text footer.
    /// </summary>
    /// <returns>The footer.</returns>
    private string TextFooter()
    {
        // Sixteen line breaks with no size tag, unlike TextHeader, so the height of this gap
        // follows the component's default font size.
        return "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n";
    }
    #endregion
}

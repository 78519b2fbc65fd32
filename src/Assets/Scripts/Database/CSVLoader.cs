/*
 * Fills an SQLite database with static game data read from CSV files under
 * DataService.INTERNAL_DB_FILES_PATH. loadAllCSVOnDatabase runs one initializer per table. Each
 * initializer reads its file through getCSVFileLines, skips the header row and splits every other
 * row into fields with getLineValues. It then parses the fields by fixed column position into a
 * new model object and hands the whole list to InsertAll at the end. ReadFileToString is the
 * single point of file access; it uses WWW on Android and File elsewhere. A read error yields an
 * empty file, which produces zero rows rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using UnityEngine;

using SQLite;

public class CSVLoader 
{
    /// <summary>
    /// Each path joins DataService.INTERNAL_DB_FILES_PATH with one file name, and each file feeds
    /// one table; these static initializers run once, before the class is first used.
    /// </summary>
    private static string BASE_ITEM_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "BaseItem.csv");

    private static string GENERALITY_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "Generality.csv");

    private static string ITEM_CONTEXT_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "ItemContext.csv");

    private static string ITEM_PERSONALITY_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "ItemPersonality.csv");

    private static string BASE_SHOP_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "BaseShop.csv");

    private static string ARTICLE_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "Article.csv");

    private static string DIRECT_EVENT_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "DirectEvent.csv");

    private static string ENCOUNTER_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "Encounter.csv");
    private static string ENCOUNTER_CONDITION_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "EncounterCondition.csv");

    private static string DIALOGUE_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "Dialogue.csv");
    private static string DIALOGUE_CHOICE_CSV_PATH = Path.Combine(DataService.INTERNAL_DB_FILES_PATH, "DialogueChoice.csv");

    /// <summary>
    /// Fields are split on every comma; getLineValues then rejoins the pieces that sit inside
    /// quotes.
    /// </summary>
    private static char CSV_VALUE_DELIMITER = ',';

    /// <summary>
    /// Rows are split on '\n' alone; a '\r' left by Windows line endings is removed later, because
    /// getLineValues trims each row before splitting it.
    /// </summary>
    private static char CSV_LINE_DELIMITER = '\n';

    /// <summary>
    /// Opens and closes a quoted value; two of these in a row inside a cell stand for one literal
    /// quote.
    /// </summary>
    private static char VALUE_GROUPING_CHAR = '\"';

    /// <summary>
    /// Sprite name stored for a BaseItem row whose sprite column is empty.
    /// </summary>
    private static string DEFAULT_SPRITENAME = "DummyBox2";

    /// <summary>
    /// Tables are loaded one after another in this order, and each initializer makes its own
    /// InsertAll call. A parse exception in one table therefore escapes from here: tables loaded
    /// earlier stay filled and later ones are not touched.
    /// </summary>
    public static void loadAllCSVOnDatabase(SQLiteConnection _connection)
    {
        initializeBaseItem(_connection);
        initializeGenerality(_connection);
        initializeItemContext(_connection);
        initializeItemPersonality(_connection);
        initializeBaseShop(_connection);
        initializeArticle(_connection);
        initializeDirectEvent(_connection);
        initializeEncounter(_connection);
        initializeEncounterCondition(_connection);
        initializeDialogue(_connection);
        initializeDialogueChoice(_connection);
    }

    /// <summary>
    /// Maps BaseItem.csv columns by position: 0 Id, 2 Price, 3 Rarity, 4 YearMin, 5 YearMax, 6
    /// SpriteName; column 1 is not read. int.Parse throws on an empty or non-numeric cell, which
    /// aborts the whole table.
    /// </summary>
    private static void initializeBaseItem(SQLiteConnection _connection)
    {
        string[] BaseItemCSVLines = getCSVFileLines(BASE_ITEM_CSV_PATH);
        List<BaseItem> newBaseItemList = new List<BaseItem>();

        //first line should be key->values map
        for (int i = 1; i < BaseItemCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(BaseItemCSVLines[i]);

            BaseItem newBaseItem = new BaseItem();

            newBaseItem.Id = int.Parse(csvValues[0]);

            newBaseItem.Price = int.Parse(csvValues[2]);
            newBaseItem.Rarity = RarityMethods.getRarity(csvValues[3]);
            newBaseItem.YearMin = int.Parse(csvValues[4]);
            string YearMaxString = csvValues[5];

            // An empty YearMax is open-ended and takes the current year at the moment the database
            // is built, so the stored value does not advance on its own afterwards.
            if (string.IsNullOrEmpty(YearMaxString))
            {
                newBaseItem.YearMax = DateTime.Now.Year;
            } else
            {
                newBaseItem.YearMax = int.Parse(YearMaxString);
            }

            string spriteName = csvValues[6];
            // A missing sprite name does not drop the row: the default name is stored and an error
            // naming the row's Id is logged.
            if (string.IsNullOrEmpty(spriteName))
            {
                spriteName = DEFAULT_SPRITENAME;
                Debug.LogError("Item with id " + newBaseItem.Id + " has no spritename!");
            }

            newBaseItem.SpriteName = spriteName;

            newBaseItemList.Add(newBaseItem);
        }

        // Rows are inserted in a single call after the loop, so if any row fails to parse, this
        // call inserts none of the file's rows; the returned count is only logged.
        int insertedCount = _connection.InsertAll(newBaseItemList);
        Debug.Log("BaseItem initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Generality.csv: 0 Id, 1 Name, 2 Surname, 3 Sex. Name and Surname are stored as raw text, so
    /// a comma inside them must be quoted in the file.
    /// </summary>
    private static void initializeGenerality(SQLiteConnection _connection)
    {
        string[] GeneralityCSVLines = getCSVFileLines(GENERALITY_CSV_PATH);
        List<Generality> newGeneralityList = new List<Generality>();

        //first line should be key->values map
        for (int i = 1; i < GeneralityCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(GeneralityCSVLines[i]);

            Generality newGenerality = new Generality();

            newGenerality.Id = int.Parse(csvValues[0]);

            newGenerality.Name = csvValues[1];
            newGenerality.Surname = csvValues[2];

            newGenerality.Sex = SexMethods.getSex(csvValues[3]);

            newGeneralityList.Add(newGenerality);
        }

        int insertedCount = _connection.InsertAll(newGeneralityList);
        Debug.Log("Generality initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Uses the same layout as BaseItem.csv up to column 5, except that column 2 is a float price
    /// modifier instead of an integer price, and there is no sprite column.
    /// </summary>
    private static void initializeItemContext(SQLiteConnection _connection)
    {
        string[] ItemContextCSVLines = getCSVFileLines(ITEM_CONTEXT_CSV_PATH);
        List<ItemContext> newItemContextList = new List<ItemContext>();

        //first line should be key->values map
        for (int i = 1; i < ItemContextCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(ItemContextCSVLines[i]);

            ItemContext newItemContext = new ItemContext();

            newItemContext.Id = int.Parse(csvValues[0]);

            // InvariantCulture makes "1.25" parse as 1.25 even where the device locale uses a
            // comma as decimal separator; a comma in the cell would also split the field unless it
            // is quoted.
            newItemContext.PriceModifier = float.Parse(csvValues[2], CultureInfo.InvariantCulture);
            newItemContext.Rarity = RarityMethods.getRarity(csvValues[3]);
            newItemContext.YearMin = int.Parse(csvValues[4]);
            string YearMaxString = csvValues[5];

            if (string.IsNullOrEmpty(YearMaxString))
            {
                newItemContext.YearMax = DateTime.Now.Year;
            }
            else
            {
                newItemContext.YearMax = int.Parse(YearMaxString);
            }

            newItemContextList.Add(newItemContext);
        }

        int insertedCount = _connection.InsertAll(newItemContextList);
        Debug.Log("ItemContext initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Same column layout and parsing as initializeItemContext, written into ItemPersonality rows.
    /// </summary>
    private static void initializeItemPersonality(SQLiteConnection _connection)
    {
        string[] ItemPersonalityCSVLines = getCSVFileLines(ITEM_PERSONALITY_CSV_PATH);
        List<ItemPersonality> newItemPersonalityList = new List<ItemPersonality>();

        //first line should be key->values map
        for (int i = 1; i < ItemPersonalityCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(ItemPersonalityCSVLines[i]);

            ItemPersonality newItemPersonality = new ItemPersonality();

            newItemPersonality.Id = int.Parse(csvValues[0]);

            newItemPersonality.PriceModifier = float.Parse(csvValues[2], CultureInfo.InvariantCulture);
            newItemPersonality.Rarity = RarityMethods.getRarity(csvValues[3]);
            newItemPersonality.YearMin = int.Parse(csvValues[4]);
            string YearMaxString = csvValues[5];

            if (string.IsNullOrEmpty(YearMaxString))
            {
                newItemPersonality.YearMax = DateTime.Now.Year;
            }
            else
            {
                newItemPersonality.YearMax = int.Parse(YearMaxString);
            }

            newItemPersonalityList.Add(newItemPersonality);
        }

        int insertedCount = _connection.InsertAll(newItemPersonalityList);
        Debug.Log("ItemPersonality initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// BaseShop.csv: 0 Id, 2 FamePoints, 3 InventorySize, 4 WorkingLocations, 5 MaximumQueueSize, 6
    /// Position, 7 Price, 8 WeeklyPrice, 9 SpriteName; column 1 is skipped. Unlike BaseItem, an
    /// empty sprite name is stored as it is.
    /// </summary>
    private static void initializeBaseShop(SQLiteConnection _connection)
    {
        string[] BaseShopCSVLines = getCSVFileLines(BASE_SHOP_CSV_PATH);
        List<BaseShop> newBaseShopList = new List<BaseShop>();

        //first line should be key->values map
        for (int i = 1; i < BaseShopCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(BaseShopCSVLines[i]);

            BaseShop newBaseShop = new BaseShop();

            newBaseShop.Id = int.Parse(csvValues[0]);

            newBaseShop.FamePoints = int.Parse(csvValues[2]);
            newBaseShop.InventorySize = int.Parse(csvValues[3]);
            newBaseShop.WorkingLocations = int.Parse(csvValues[4]);
            newBaseShop.MaximumQueueSize = int.Parse(csvValues[5]);
            newBaseShop.Position = PositionMethods.getPosition(csvValues[6]);
            newBaseShop.Price = int.Parse(csvValues[7]);
            newBaseShop.WeeklyPrice = int.Parse(csvValues[8]);
            newBaseShop.SpriteName = csvValues[9];

            newBaseShopList.Add(newBaseShop);
        }

        int insertedCount = _connection.InsertAll(newBaseShopList);
        Debug.Log("BaseShop initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Only the Id column of Article.csv is read; every other column is ignored.
    /// </summary>
    private static void initializeArticle(SQLiteConnection _connection)
    {
        string[] ArticleCSVLines = getCSVFileLines(ARTICLE_CSV_PATH);
        List<Article> newArticleList = new List<Article>();

        //first line should be key->values map
        for (int i = 1; i < ArticleCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(ArticleCSVLines[i]);

            Article newNews = new Article();

            newNews.Id = int.Parse(csvValues[0]);

            newArticleList.Add(newNews);
        }

        int insertedCount = _connection.InsertAll(newArticleList);
        Debug.Log("Article initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// DirectEvent.csv skips columns 1 and 2. Columns 3 and 5 go through bool.Parse, which accepts
    /// "true" or "false" in any letter case and throws on anything else, including an empty cell.
    /// </summary>
    private static void initializeDirectEvent(SQLiteConnection _connection)
    {
        string[] DirectEventCSVLines = getCSVFileLines(DIRECT_EVENT_CSV_PATH);
        List<DirectEvent> newDirectEventList = new List<DirectEvent>();

        //first line should be key->values map
        for (int i = 1; i < DirectEventCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(DirectEventCSVLines[i]);

            DirectEvent newDirectEvent = new DirectEvent();

            newDirectEvent.Id = int.Parse(csvValues[0]);

            newDirectEvent.Positive = bool.Parse(csvValues[3]);
            newDirectEvent.Condition = EventConditionMethods.getEventCondition(csvValues[4]);
            newDirectEvent.InWindow = bool.Parse(csvValues[5]);
            newDirectEvent.Effect = EventEffectMethods.getEventEffect(csvValues[6]);
            newDirectEvent.Frequency = int.Parse(csvValues[7]);
            newDirectEvent.ValueMin = int.Parse(csvValues[8]);
            newDirectEvent.ValueMax = int.Parse(csvValues[9]);
            newDirectEvent.Life = int.Parse(csvValues[10]);

            newDirectEventList.Add(newDirectEvent);
        }

        int insertedCount = _connection.InsertAll(newDirectEventList);
        Debug.Log("DirectEvent initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Encounter.csv: 0 Id, 1 Description, 2 HasPriority as bool, 3 Frequency, 4 NpcKey through the
    /// enum mapper, 5 ItemKey kept as raw text.
    /// </summary>
    private static void initializeEncounter(SQLiteConnection _connection)
    {
        string[] EncounterCSVLines = getCSVFileLines(ENCOUNTER_CSV_PATH);
        List<Encounter> newEncounterList = new List<Encounter>();

        //first line should be key->values map
        for (int i = 1; i < EncounterCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(EncounterCSVLines[i]);

            Encounter newEncounter = new Encounter();

            newEncounter.Id = int.Parse(csvValues[0]);

            newEncounter.Description = csvValues[1];
            newEncounter.HasPriority = bool.Parse(csvValues[2]);
            newEncounter.Frequency = int.Parse(csvValues[3]);
            newEncounter.NpcKey = EncounterNPCMethods.GetEncounterNPC(csvValues[4]);
            newEncounter.ItemKey = csvValues[5];

            newEncounterList.Add(newEncounter);
        }

        int insertedCount = _connection.InsertAll(newEncounterList);
        Debug.Log("Encounter initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Column 1 links each condition to an Encounter Id. The Value in column 3 stays a string; how
    /// it is read depends on the Key in column 2.
    /// </summary>
    private static void initializeEncounterCondition(SQLiteConnection _connection)
    {
        string[] EncounterConditionCSVLines = getCSVFileLines(ENCOUNTER_CONDITION_CSV_PATH);
        List<EncounterCondition> newEncounterConditionList = new List<EncounterCondition>();

        //first line should be key->values map
        for (int i = 1; i < EncounterConditionCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(EncounterConditionCSVLines[i]);

            EncounterCondition newEncounterCondition = new EncounterCondition();

            newEncounterCondition.Id = int.Parse(csvValues[0]);

            newEncounterCondition.EncounterId = int.Parse(csvValues[1]);
            newEncounterCondition.Key = EncounterConditionKeyMethods.GetEncounterConditionKey(csvValues[2]);
            newEncounterCondition.Value = csvValues[3]; 

            newEncounterConditionList.Add(newEncounterCondition);
        }

        int insertedCount = _connection.InsertAll(newEncounterConditionList);
        Debug.Log("EncounterCondition initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Dialogue.csv: 0 Id, 1 EncounterId, 2 Description, 3 IsStart as bool, 4 BaloonTextKey as raw
    /// text.
    /// </summary>
    private static void initializeDialogue(SQLiteConnection _connection)
    {
        string[] DialogueCSVLines = getCSVFileLines(DIALOGUE_CSV_PATH);
        List<Dialogue> newDialogueList = new List<Dialogue>();

        //first line should be key->values map
        for (int i = 1; i < DialogueCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(DialogueCSVLines[i]);

            Dialogue newDialogue = new Dialogue();

            newDialogue.Id = int.Parse(csvValues[0]);

            newDialogue.EncounterId = int.Parse(csvValues[1]);
            newDialogue.Description = csvValues[2];
            newDialogue.IsStart = bool.Parse(csvValues[3]);
            newDialogue.BaloonTextKey = csvValues[4];

            newDialogueList.Add(newDialogue);
        }

        int insertedCount = _connection.InsertAll(newDialogueList);
        Debug.Log("Dialogue initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// DialogueChoice.csv: 0 Id, 1 DialogueId, 2 ButtonOrder, 3 TextKey, 4 and 5 condition key and
    /// value, 6 and 7 effect key and value, 8 NextDialogueId. Condition and effect values stay
    /// strings.
    /// </summary>
    private static void initializeDialogueChoice(SQLiteConnection _connection)
    {
        string[] DialogueChoiceCSVLines = getCSVFileLines(DIALOGUE_CHOICE_CSV_PATH);
        List<DialogueChoice> newDialogueChoiceList = new List<DialogueChoice>();

        //first line should be key->values map
        for (int i = 1; i < DialogueChoiceCSVLines.Length; i++)
        {
            string[] csvValues = getLineValues(DialogueChoiceCSVLines[i]);

            DialogueChoice newDialogueChoice = new DialogueChoice();

            newDialogueChoice.Id = int.Parse(csvValues[0]);

            newDialogueChoice.DialogueId = int.Parse(csvValues[1]);
            newDialogueChoice.ButtonOrder = int.Parse(csvValues[2]);
            newDialogueChoice.TextKey = csvValues[3];

            newDialogueChoice.ConditionKey = DialogueChoiceConditionKeyMethods.GetDialogueChoiceConditionKey(csvValues[4]);
            newDialogueChoice.ConditionValue = csvValues[5];
            newDialogueChoice.EffectKey = DialogueChoiceEffectKeyMethods.GetDialogueChoiceEffectKey(csvValues[6]);
            newDialogueChoice.EffectValue = csvValues[7];

            string nextDialogueIdString = csvValues[8];
            // An empty next-dialogue cell is stored as -1 in place of an Id; any other text must
            // parse as an int.
            if (string.IsNullOrEmpty(nextDialogueIdString))
            {
                newDialogueChoice.NextDialogueId = -1;
            } else
            {
                newDialogueChoice.NextDialogueId = int.Parse(nextDialogueIdString);
            }


            newDialogueChoiceList.Add(newDialogueChoice);
        }

        int insertedCount = _connection.InsertAll(newDialogueChoiceList);
        Debug.Log("DialogueChoice initialization finished, " + insertedCount + " added!");
    }

    /// <summary>
    /// Returns the whole file as text, or string.Empty after logging an error when the file cannot
    /// be read, so callers cannot tell an unreadable file from an empty one.
    /// </summary>
    public static string ReadFileToString(string filePath)
    {
        if (Utils.IsAndroidPlatform())
        {
            // On Android the path goes through a WWW request instead of File; the using block
            // disposes the request after its text has been taken.
            using (WWW reader = new WWW(filePath))
            {
                // Spins until the request completes, so the method returns synchronously on both
                // branches.
                while (!reader.isDone) { }

                if (reader.error != null)
                {
                    Debug.LogError("Error while reading file " + filePath + " (Android): " + reader.error);
                    return string.Empty;
                }

                return reader.text;
            }
        }
        else
        {
            // Outside Android a missing file is logged and treated as empty, instead of letting
            // File.ReadAllText throw.
            if (!File.Exists(filePath))
            {
                Debug.LogError("File " + filePath + " does not exists!");
                return string.Empty;
            }

            return File.ReadAllText(filePath);
        }
    }

    /// <summary>
    /// TrimEnd drops trailing newlines and spaces so that the last row is not an empty line. An
    /// empty file still yields one empty string, which every initializer skips as the header slot,
    /// giving zero rows.
    /// </summary>
    public static string[] getCSVFileLines(string filePath)
    {
        return ReadFileToString(filePath).TrimEnd().Split(CSV_LINE_DELIMITER);
    }

    /// <summary>
    /// Splits one row on commas, then rejoins the pieces of each quoted value. Example: 1,"a,b",c
    /// splits into 1 | "a | b" | c. The second piece opens a value holding "a,", the third closes
    /// it as "a,b", and the result is 1 | a,b | c.
    /// </summary>
    public static string[] getLineValues(string line)
    {
        // Trim strips spaces only at the ends of the row, so spaces around interior fields are
        // kept.
        string[] splittedLine = line.Trim().Split(CSV_VALUE_DELIMITER);

        //now we need to check for values embedded into quotation marks, so that they count as one
        List<string> noQuoteValues = new List<string>();
        // Text collected so far for a quoted value that spans several pieces; each piece is stored
        // with a trailing comma to restore the comma that the split removed.
        string currentMultiLineValue = string.Empty;

        // True while a quoted value has been opened but not closed. If the row ends in this state,
        // the collected text is never added, so the array has fewer fields than the initializers'
        // column indexes expect.
        bool openValueFound = false;

        // Inside the loop, doubled quotes are collapsed first, so a pair of quotes in a cell
        // becomes one literal quote before the opening and closing checks run.
        for (int j = 0; j < splittedLine.Length; j++)
        {
            // first, replace double quotation mark to single one to allow the formula to be used inside the csv
            string newValue = splittedLine[j].Replace(VALUE_GROUPING_CHAR.ToString() + VALUE_GROUPING_CHAR.ToString(),
                            VALUE_GROUPING_CHAR.ToString());

            // if it doesn't start with a quote, it could be:
            // 1. a normal value
            // 2. last part of a multiline
            if (!newValue.StartsWith(VALUE_GROUPING_CHAR.ToString()))
            {
                // 1. normal value
                if (!openValueFound)
                {
                    // Plain field; an empty piece between two commas is kept as an empty string,
                    // so later column positions stay aligned.
                    noQuoteValues.Add(newValue);
                }
                // 2. last part of a multiline
                else
                {
                    // still doesn't check if last character of last element is actually the mark of the last part of the formula
                    if (newValue.EndsWith(VALUE_GROUPING_CHAR.ToString()))
                    {
                        // Closing piece: its trailing quote is dropped, and the finished value
                        // joins the result.
                        newValue = newValue.Remove(newValue.Length - 1, 1);
                        currentMultiLineValue += newValue;
                        noQuoteValues.Add(currentMultiLineValue);
                        openValueFound = false;
                        currentMultiLineValue = string.Empty;
                    }
                    else
                    {
                        // Middle piece of a quoted value, kept together with the comma that the
                        // split removed.
                        currentMultiLineValue += newValue + CSV_VALUE_DELIMITER;
                    }
                }
            }
            //if starts with a quote, it could be:
            // 1. a value with a quote at the beginning
            // 2. the first part of a multiline
            else
            {
                // remove first quote anyway
                newValue = newValue.Remove(0, 1);

                // 1. value with lonely quote at start || single value that wraps both delimiters 
                if (newValue.EndsWith(VALUE_GROUPING_CHAR.ToString()))
                {
                    // Both quotes sit on this piece, e.g. "abc" becomes abc, and the value is
                    // added directly.
                    newValue = newValue.Remove(newValue.Length - 1, 1);
                    openValueFound = false;
                    currentMultiLineValue = string.Empty;

                    noQuoteValues.Add(newValue);
                }
                // 2. first part of a multiline
                else
                {
                    // Opening piece without a closing quote: the following pieces are appended
                    // until one ends with a quote.
                    openValueFound = true;
                    // include delimiter in the final value
                    currentMultiLineValue +=  newValue + CSV_VALUE_DELIMITER;
                }
            }
        }

        // Fields come back in row order, with the grouping quotes removed.
        return noQuoteValues.ToArray();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SQLite;
using System.Security.Cryptography;
using System.IO;

// come funziona:
// alla prima partita parte l'else, copio il db da streaming assets a persistent data path
// alle successive partite parte l'if in quanto esiste già il db nella cartella persistent data path, di cui vado a calcolare la hash
// mi collego al file nella cartella streaming assets (non può accederci in scrittura per via dell'accesso alla dir)
// e ne calcolo la hash per confrontarla con quella del db in persistent data path
// Se sono uguali significa che io ho già una copia locale della versione esterna del db, quindi posso connettermi ad essa
// Se sono diverse significa che il db esterno è stato implementato rispetto a quello interno (finchè quella nuova versione non sarà caricata online)
// Per prima cosa rimuovo il db in persistent data path e poi copio quello esterno come è successo alla prima partita

public class DataService {

    public static string INTERNAL_DB_FILES_PATH = "Assets/Editor Default Resources/db";
    private static string TEMPLATE_DB_FILENAME_PATH = Path.Combine(INTERNAL_DB_FILES_PATH, "template.db");
    /// <summary>
    /// DB_FILENAME is a const, so it is already set when this static initializer runs, even though
    /// it is declared below.
    /// </summary>
    private static string INTERNAL_DB_PATH = Path.Combine(Application.streamingAssetsPath, DB_FILENAME);

    private const string DB_FILENAME = "dealersLife.db";

    private static List<int> XMAS_ITEM_ID_LIST = new List<int> { 313, 314 };
    private static List<int> EASTER_ITEM_ID_LIST = new List<int> { 346, 347, 348 };
    private static List<int> SUMMER_ITEM_ID_LIST = new List<int> { 379, 380, 381 };
    private static List<int> HALLOWEEN_ITEM_ID_LIST = new List<int> { 382, 383, 384 };

    private List<BaseShop> allBaseShopList;
    private List<Encounter> allEncounterList;
    private List<String> allGeneralityMaleNamesList;
    private List<String> allGeneralityFemaleNamesList;
    private List<String> allGeneralitySurnamesList;

    private SQLiteConnection _connection;

    /// <summary>
    /// With generateDatabase true in the editor, the persistent database is rebuilt from the
    /// template plus the CSVs and then copied back to StreamingAssets. Otherwise the persistent
    /// copy is replaced only when it is missing or its MD5 differs from the StreamingAssets file.
    /// </summary>
    public DataService(bool generateDatabase) { // se generateDatabase è true lo genera partendo da un template,  false si connette all'utimo db
        if (Application.isEditor && generateDatabase) { // solo in fase di sviluppo
            Debug.Log("Database generation started...");

            // The existing file is removed first. The copy below also passes overwrite true, so it
            // replaces any file still present.
            if (SaveService.PersistentFileExists(DB_FILENAME)) {
                DeleteDatabase();
            }

            // Copia il template del database di partenza da sostituire a quello corrente
            File.Copy(TEMPLATE_DB_FILENAME_PATH, Path.Combine(SaveService.persistentDataPath, DB_FILENAME), true);

            Debug.Log("Template database copied!");

            // The connection must be open before the CSV load and the in-memory loads, because
            // both read through _connection.
            ConnectToDb();

            try {
                CSVLoader.loadAllCSVOnDatabase(_connection);
                Debug.Log("All CSV loaded on database!");
            }
            catch (Exception e) {
                Debug.LogException(e);
                // A CSV failure returns before the generated file is copied back to
                // StreamingAssets, so the copy there is not replaced by a partly loaded database.
                return;
            }

            // Loading runs before the copy back, so those tables are read from the freshly
            // generated file.
            LoadShopsEncountersGeneralityInMemory();

            // Copia l'ultimo database generato sostituendolo a quello esterno in streaming assets per eventualmente committarlo sul repo git
            File.Copy(Path.Combine(SaveService.persistentDataPath, DB_FILENAME), INTERNAL_DB_PATH, true);
            Debug.Log("Generated database copied to /StreamingAssets to include it on GIT!");

            Debug.Log("Database generation completed!");

            return;
        }

        //////////////////////////////////////// nel caso generateDatabase fosse a false continuo di seguito
        string currentDbHash = null;
        // When true, the persistent copy is overwritten from StreamingAssets before connecting.
        bool invokeUpdate = false;

        // Finchè non ci sarà un sistema online di aggiornamento del db, principalmente per via di Android che non permette di ascrivere nella directory streaming assets
        // il db in persistent data path non sarà mai modificato
        // invece quello esterno sarà di volta in volta aggiornato e scaricato
        if (SaveService.PersistentFileExists(DB_FILENAME)) {
            Debug.Log("Existing db at path " + SaveService.GetPersistentFilePath(DB_FILENAME));

            currentDbHash = LoadExistingDbHash();
        } else {
            // se il db non esiste in locale devo fare l'update
            invokeUpdate = true;
            Debug.Log("No existing db, must be updated!");
        }

        if (Utils.IsAndroidPlatform()) {
            // su Android Unity non permette di leggere altri file se non quelli contenuti in streaming assets, quindi uso il WWW
            using (WWW www = new WWW(INTERNAL_DB_PATH)) {
                // This loop blocks the calling thread until the read completes, so the constructor
                // does not return before the bytes are available.
                while (!www.isDone) // attendo che il file sia scaricato
                    ;

                if (www.error != null) {
                    Debug.LogError("Error while reading internal db: " + www.error);
                    AnalyticsService.ReportError("INIT_DB1", www.error);
                    // Returning here skips ConnectToDb and the in-memory loads. _connection and
                    // the cached lists stay unset for this instance.
                    return;
                }

                // A null hash means there is no local copy yet. invokeUpdate is already true in
                // that case, so the comparison is skipped.
                if (!String.IsNullOrEmpty(currentDbHash)) { // controllo solo la differenza da una versione precedente non una prima installazione e mi connetto
                    string internalDbHash = null;

                    using (MD5 md5 = MD5.Create()) {
                        // MD5 gives 16 bytes. BitConverter writes them as "AB-01-…", and the
                        // formatting turns that into 32 lowercase hex chars, for example bytes
                        // {0xAB, 0x01} become "ab01". This matches the format of
                        // LoadExistingDbHash, so Equals compares like with like.
                        internalDbHash = BitConverter.ToString(md5.ComputeHash(www.bytes)).Replace("-", string.Empty).ToLower();
                        Debug.Log("Internal db hash " + internalDbHash);
                    }

                    // se l'hash del file (detto semplicemente hash, mette in sicurezza dalla corruzione) attualmente in persistent data path è diverso
                    // da quello in streaming assets aggiorno il db
                    if (!currentDbHash.Equals(internalDbHash)) {
                        invokeUpdate = true;
                    }
                }

                // se il db deve essere aggiornato elimino il precendene e lo sostitusico con quello esterno
                if (invokeUpdate) {
                    // On Android the file is written from the downloaded bytes. On other platforms
                    // it is copied with File.Copy.
                    bool result = SaveService.SaveData(DB_FILENAME, www.bytes);

                    // When saving fails, the constructor returns without a connection and without
                    // the in-memory lists.
                    if (!result) {
                        Debug.LogError("Internal database was not copied");
                        AnalyticsService.ReportError("INIT_DB2", "Internal database was not copied");
                        return;
                    }


                    if (SaveService.PersistentFileExists(DB_FILENAME)) {
                        Debug.Log("Internal db copied to " + SaveService.GetPersistentFilePath(DB_FILENAME));
                    }
                }
            }
        } else { // caso piattaforma non android, utilizza normalmente i file di IO, questioni per cui Unity divide la versione per Android da tutte le altre
            if (!String.IsNullOrEmpty(currentDbHash)) { // controllo solo la differenza da una versione precedente non una prima installazione e mi connetto
                using (FileStream stream = File.OpenRead(INTERNAL_DB_PATH)) {
                    string internalDbHash = null;

                    using (MD5 md5 = MD5.Create()) {
                        internalDbHash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
                        Debug.Log("Internal db hash " + internalDbHash);
                    }

                    // se l'hash del file (detto semplicemente hash, mette in sicurezza dalla corruzione) attualmente in persistent data path è diverso
                    // da quello in streaming assets aggiorno il db
                    if (!currentDbHash.Equals(internalDbHash)) {
                        invokeUpdate = true;
                    }
                }
            }

            // se il db deve essere aggiornato elimino il precendene e lo sostitusico con quello esterno
            if (invokeUpdate) {
                // overwrite true replaces the stale persistent copy in place.
                File.Copy(INTERNAL_DB_PATH, Path.Combine(SaveService.persistentDataPath, DB_FILENAME), true);

                if (SaveService.PersistentFileExists(DB_FILENAME)) {
                    Debug.Log("Internal db copied to " + SaveService.GetPersistentFilePath(DB_FILENAME));
                }
            }
        }

        // The connection opens only after any refresh of the persistent file, so it always points
        // at the up-to-date copy.
        ConnectToDb();

        LoadShopsEncountersGeneralityInMemory();
    }

    private void ConnectToDb() {
        string dbPath = SaveService.GetPersistentFilePath(DB_FILENAME);

        try {
            // Create lets SQLite create an empty file if none exists at dbPath.
            this._connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite, false);

            Debug.Log("Database connected, Final PATH: " + dbPath);
        }
        catch (Exception e) {
            Debug.LogException(e);
            AnalyticsService.ReportError("CONN_DB", e.Message);
        }
    }

    // Si occupa di caricare in memoria le tabelle che vengono lette essenzialmente ad ogni ciclo di gioco
    // Caricarle in memoria permette di velocizzare il gioco rispetto ad accederci ogni volta che vengono utilizzate o riviste
    private void LoadShopsEncountersGeneralityInMemory() {
        LoadAllBaseShop();

        LoadAllEncounter();

        LoadAllGenerality();

        Debug.Log("BaseShop, Encounter and Generality loaded in memory.");
    }

    private void DeleteDatabase() {
        if (!SaveService.PersistentFileExists(DB_FILENAME)) {
            Debug.Log("Database already missing.");
            return;
        }

        File.Delete(SaveService.GetPersistentFilePath(DB_FILENAME));

        if (!SaveService.PersistentFileExists(DB_FILENAME)) {
            Debug.Log("Database deleted.");
        }
    }

    /// <summary>
    /// Returns null when there is no local file. The constructor treats null as a first install.
    /// </summary>
    private String LoadExistingDbHash() {
        if (!SaveService.PersistentFileExists(DB_FILENAME)) {
            Debug.LogWarning("No local database for computing hash");
            return null;
        }

        using (var md5 = MD5.Create()) {
            using (var stream = File.OpenRead(SaveService.GetPersistentFilePath(DB_FILENAME))) {
                string localDbHash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
                Debug.Log("Local db hash " + localDbHash);

                return localDbHash;
            }
        }
    }

    public void CloseConnection() {
        _connection.Close();
    }

    ////////////////////GENERALITY//////////////////////////////////////////////////
    private void LoadAllGenerality() {
        // Any Sex other than M goes to the female list. Every row adds its surname, so surnames
        // are pooled across both sexes.
        List<Generality> allGeneralityList = _connection.Table<Generality>().ToList();

        allGeneralityMaleNamesList = new List<string>();
        allGeneralityFemaleNamesList = new List<string>();
        allGeneralitySurnamesList = new List<string>();

        foreach (Generality generality in allGeneralityList) {
            if (generality.Sex == Sex.M) {
                allGeneralityMaleNamesList.Add(generality.Name);
            } else {
                allGeneralityFemaleNamesList.Add(generality.Name);
            }
            allGeneralitySurnamesList.Add(generality.Surname);
        }
    }

    /// <summary>
    /// When fixedSex is null, a coin toss picks M or F. Name and surname are drawn independently
    /// from the pools.
    /// </summary>
    public Generality FindRandomGenerality(Sex? fixedSex = null) {
        Generality gen = new Generality();

        Sex? sex = null;
        if (fixedSex != null) {
            sex = fixedSex;
        } else {
            sex = Utils.coinToss() ? Sex.M : Sex.F;
        }

        gen.Name = FindRandomGeneralityNameBySex((Sex)sex);

        gen.Sex = (Sex)sex;

        gen.Surname = FindRandomGeneralitySurname();

        return gen;
    }

    private String FindRandomGeneralityNameBySex(Sex sex) {
        if (sex == Sex.M) {
            return allGeneralityMaleNamesList.ToList().ElementAt(Utils.getRandomIndexForList(allGeneralityMaleNamesList.Count));
        } else {
            return allGeneralityFemaleNamesList.ToList().ElementAt(Utils.getRandomIndexForList(allGeneralityFemaleNamesList.Count));
        }
    }

    private String FindRandomGeneralitySurname() {
        return allGeneralitySurnamesList.ToList().ElementAt(Utils.getRandomIndexForList(allGeneralitySurnamesList.Count));
    }
    ////////////////////GENERALITY//////////////////////////////////////////////////

    ////////////////////ITEM20//////////////////////////////////////////////////
    public List<BaseItem> FindAllBaseItem() {
        return _connection.Table<BaseItem>().ToList();
    }

    public BaseItem FindBaseItem(int id) {
        // First throws when no row has this id, unlike FindBaseShop and FindEncounter, which
        // return null.
        return _connection.Table<BaseItem>().Where(x => x.Id == id).First();
    }

    public BaseItem FindRandomBaseItemOfRarity(Rarity rarity, bool isHolidayXmas, bool isHolidayEaster, bool isHolidaySummer, bool isHolidayHalloween) {
        List<BaseItem> baseItems = FindAllBaseItemByRarity(rarity);

        // Returns null when the rarity has no rows at all.
        if (baseItems == null || baseItems.Count == 0) {
            Debug.LogError("FindAllBaseItemByRarity found 0 rows for rarity " + rarity);
            return null;
        }

        // The ids of each inactive holiday are collected here and removed from the pool, while
        // items of active holidays stay eligible.
        List<int> holidayItemsToBeRemoved = new List<int>();

        if (!isHolidayXmas) {
            holidayItemsToBeRemoved.AddRange(XMAS_ITEM_ID_LIST);
        }

        if (!isHolidayEaster) {
            holidayItemsToBeRemoved.AddRange(EASTER_ITEM_ID_LIST);
        }

        if (!isHolidaySummer) {
            holidayItemsToBeRemoved.AddRange(SUMMER_ITEM_ID_LIST);
        }

        if (!isHolidayHalloween) {
            holidayItemsToBeRemoved.AddRange(HALLOWEEN_ITEM_ID_LIST);
        }

        // The count is zero only when all four holidays are active, and then the pool is used
        // unchanged.
        if (holidayItemsToBeRemoved.Count > 0) {
            baseItems.RemoveAll(x => holidayItemsToBeRemoved.Contains(x.Id));
        }

        return baseItems.ToList().ElementAt(Utils.getRandomIndexForList(baseItems.Count));
    }

    public List<BaseItem> FindAllBaseItemByRarity(Rarity rarity) {
        IEnumerable<BaseItem> query = _connection.Table<BaseItem>().Where(x => x.Rarity.Equals(rarity));

        return query.ToList();
    }




    // - - - - - - - - - - - - - - - - - -

    public List<ItemContext> GetAllItemContext() {
        return _connection.Table<ItemContext>().ToList();
    }

    public List<ItemPersonality> GetAllItemPersonality() {
        return _connection.Table<ItemPersonality>().ToList();
    }

    public ItemContext FindItemContext(int id) {
        return _connection.Table<ItemContext>().Where(x => x.Id == id).First();
    }

    public ItemPersonality FindItemPersonality(int id) {
        return _connection.Table<ItemPersonality>().Where(x => x.Id == id).First();
    }

    public List<ItemContext> FindAllItemContextByRarity(Rarity rarity) {
        IEnumerable<ItemContext> query = _connection.Table<ItemContext>().Where(x => x.Rarity.Equals(rarity));

        return query.ToList();
    }

    public List<ItemContext> FindAllItemContextByRarityForYearRange(Rarity rarity, int yearMin, int yearMax) {
        // This is an overlap test between the context's [YearMin, YearMax] and [yearMin, yearMax].
        // For example, a context 1950–1970 matches the range 1965–1990 (1950 ≤ 1990 and 1970 ≥
        // 1965). A context 1900–2000 also matches, although neither of its bounds lies in the
        // range.
        IEnumerable<ItemContext> query = _connection.Table<ItemContext>().Where(x => x.Rarity.Equals(rarity) && x.YearMin <= yearMax && x.YearMax >= yearMin);
        // itemContext max year or min year are in [yearMin, yearMax] range
        return query.ToList();
    }

    public ItemContext FindRandomContextOfRarity(Rarity rarity, int yearMin, int yearMax) {
        List<ItemContext> queryList = FindAllItemContextByRarityForYearRange(rarity, yearMin, yearMax);

        // Returning null here is expected and not logged. The caller handles a missing context.
        if (queryList == null || queryList.Count == 0) { // a layer must return a not empty list

            // do not log an error, since LayeringUtils.findLayerGroupForRarityAndYearRange will return an empty layergroup if we set lootItem to a layered item we did not generate yet

            return null;
        }

        return queryList.ToList().ElementAt(Utils.getRandomIndexForList(queryList.Count));
    }

    public List<ItemPersonality> FindAllItemPersonalityByRarity(Rarity rarity) {
        IEnumerable<ItemPersonality> query = _connection.Table<ItemPersonality>().Where(x => x.Rarity.Equals(rarity));

        return query.ToList();
    }

    public List<ItemPersonality> FindAllItemPersonalityByRarityForYearMin(Rarity rarity, int yearMin) {
        // Only the upper bound is checked. A personality with YearMax 1980 is included for yearMin
        // 1970 but not for yearMin 1990, whatever its minimum year.
        IEnumerable<ItemPersonality> query = _connection.Table<ItemPersonality>().Where(x => x.Rarity.Equals(rarity) && x.YearMax >= yearMin);
        // a personality is included if its max year is greater than the yearMin of the param (the max year of the param shop)

        return query.ToList();
    }

    public ItemPersonality FindRandomPersonalityOfRarity(Rarity rarity, int yearMin) {
        List<ItemPersonality> queryList = FindAllItemPersonalityByRarityForYearMin(rarity, yearMin);

        if (queryList == null || queryList.Count == 0) { // a layer must return a not empty list
            return null;
        }

        return queryList.ToList().ElementAt(Utils.getRandomIndexForList(queryList.Count));
    }
    ////////////////////ITEM20//////////////////////////////////////////////////


    ////////////////////SHOP//////////////////////////////////////////////////
    private void LoadAllBaseShop() {
        allBaseShopList = _connection.Table<BaseShop>().ToList();
    }

    public List<BaseShop> GetAllBaseShop() {
        // Returns a new list, so callers cannot add to or remove from the cached one.
        return allBaseShopList.ToList();
    }

    public BaseShop FindBaseShop(int id) {
        // This is a linear scan of the cached shops. The first shop with a matching id wins, and
        // null is returned when none matches.
        foreach (BaseShop baseShop in GetAllBaseShop()) {
            if (baseShop != null && baseShop.Id == id) {
                return baseShop;
            }
        }

        return null;
    }
    ////////////////////SHOP//////////////////////////////////////////////////

    ////////////////////ARTICLE//////////////////////////////////////////////////
    public Article FindArticle(int id) {
        return _connection.Table<Article>().Where(x => x.Id == id).First();
    }

    public int CountAllArticle() {
        return _connection.Table<Article>().Count();
    }

    public Article FindRandomArticle() {
        // The drawn value is used directly as an Article id, and FindArticle throws if no row has
        // that id.
        return FindArticle(Utils.getRandomIndexForTable(CountAllArticle()));
    }
    ////////////////////ARTICLE//////////////////////////////////////////////////

    ////////////////////DIRECT_EVENT//////////////////////////////////////////////////
    public List<DirectEvent> FindAllDirectEvent() {
        return _connection.Table<DirectEvent>().ToList();
    }

    public DirectEvent FindDirectEvent(int id) {
        return _connection.Table<DirectEvent>().Where(x => x.Id == id).First();
    }

    public DirectEvent FindRandomDirectEvent(List<EventCondition> eventConditions, bool isPositive, bool inWindow) {
        List<DirectEvent> queryList = _connection.Table<DirectEvent>().Where(x => x.Positive == isPositive && x.InWindow == inWindow &&
                                                                                eventConditions.Contains(x.Condition)).ToList();

        if (queryList == null || queryList.Count == 0) {
            Debug.Log("No direct event with this conditions: positive=" + isPositive + ", window=" + inWindow +
              ", conditions=" + Utils.ArrayToString(eventConditions.Cast<object>().ToArray()));
            return null;
        }

        // preparo i pesi per la scelta pesata di un evento
        List<float> weightList = new List<float>();
        foreach (DirectEvent dirEvent in queryList) {
            weightList.Add(dirEvent.Frequency);
        }

        int randomWeightedIndex = RandomFromDistribution.RandomChoiceFollowingDistribution(weightList);

        return queryList.ToList().ElementAt(randomWeightedIndex);
    }
    ////////////////////DIRECT_EVENT////////////////////////////////////////////////

    ////////////////////ENCOUNTER////////////////////////////////////////////////
    private void LoadAllEncounter() {
        allEncounterList = _connection.Table<Encounter>().ToList();

        foreach (Encounter encounter in allEncounterList) {
            // This runs once per encounter, plus one query per dialogue for its choices, all at
            // construction. Later lookups use the cached lists only.
            List<EncounterCondition> encounterConditions = _connection.Table<EncounterCondition>().Where(x => x.EncounterId == encounter.Id).ToList();

            foreach (EncounterCondition condition in encounterConditions) {
                encounter.ConditionMap.Add(condition.Key, condition.Value);
            }

            List<Dialogue> dialogues = _connection.Table<Dialogue>().Where(x => x.EncounterId == encounter.Id).ToList();

            foreach (Dialogue dialogue in dialogues) {
                // Choices are sorted by ButtonOrder so that ChoiceList keeps the order in which
                // buttons are shown.
                List<DialogueChoice> dialogueChoices = _connection.Table<DialogueChoice>().Where(x => x.DialogueId == dialogue.Id).OrderBy(x => x.ButtonOrder).ToList();

                dialogue.ChoiceList.AddRange(dialogueChoices);

                // Dialogues are keyed by their own Id within the encounter they belong to.
                encounter.DialogueMap.Add(dialogue.Id, dialogue);
            }
        }
    }

    public List<Encounter> FindAllEncounter() {
        // Returns a new list over the cached encounters, which are loaded once by
        // LoadAllEncounter.
        return allEncounterList.ToList();
    }

    /// <summary>
    /// The first match by id wins, and null is returned when none matches.
    /// </summary>
    public Encounter FindEncounter(int id) {
        foreach (Encounter encounter in FindAllEncounter()) {
            if (encounter != null && encounter.Id == id) {
                return encounter;
            }
        }

        return null;
    }
    ////////////////////ENCOUNTER////////////////////////////////////////////////
}

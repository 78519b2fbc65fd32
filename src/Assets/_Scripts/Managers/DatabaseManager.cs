/*
 * Keeps one DataService alive across scenes, creating it in Awake and closing its connection when
 * the manager is destroyed.
 */
using UnityEngine;

public class DatabaseManager : MonoBehaviour
{
    private static DatabaseManager instance;
    private DataService dataservice;

    /// <summary>
    /// Set in the Inspector and passed to the DataService constructor in Awake.
    /// </summary>
    public bool generateDatabase;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;

        // Duplicate managers return earlier, so only the kept instance opens a connection.
        dataservice = new DataService(generateDatabase);
    }

    void OnDestroy()
    {
        if (dataservice != null)
        {
            dataservice.CloseConnection();
            Debug.Log("Database connection was closed");
        }
    }

    public DataService GetDataService()
    {
        return dataservice;
    }

    public static DatabaseManager Instance { get { return instance; } }
}

/*
 * Appends every error and exception that Unity logs to a file in the persistent data folder. A
 * single surviving instance keeps one writer open for its whole lifetime.
 */
using System;
using System.IO;
using UnityEngine;

public class ExceptionManager : MonoBehaviour
{
    private static ExceptionManager instance;
    StreamWriter m_Writer;
    private const string EXCEPTIONS_FILENAME = "DL_Errors.log";

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        Application.logMessageReceived += HandleException;

        m_Writer = new StreamWriter(Path.Combine(SaveService.persistentDataPath, EXCEPTIONS_FILENAME), true);
        // AutoFlush writes each entry out as it is logged, without waiting for Close.
        m_Writer.AutoFlush = true;
    }

    void HandleException(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
            // The timestamp is year through second as digits with no separators, followed by the
            // log type and message, with the stack trace on the next line.
            m_Writer.WriteLine("{0:yyyyMMddHHmmss} - {1}: {2}\n{3}", DateTime.Now, type, condition, stackTrace);
        }
    }

    void OnDestroy()
    {
        if (m_Writer != null)
        {
            // Only the kept instance ever subscribed, because duplicates return from Awake before
            // doing so.
            Application.logMessageReceived -= HandleException;
            m_Writer.Close();
            Debug.Log("Exception Handler file was closed");
        }
    }
}

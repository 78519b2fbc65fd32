/*
 * A serializable record that holds only an id, which SQLite maps as the table's primary key.
 */
using UnityEngine;
using SQLite;

[System.Serializable]
public class Article
{
    [SerializeField] private int id;

    public Article()
    {
    }

    [PrimaryKey]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
}

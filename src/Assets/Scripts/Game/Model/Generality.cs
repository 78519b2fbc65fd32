/*
 * Serializable name record for a person: an Id marked as the SQLite primary key, a name, a surname
 * and a Sex. getFullName joins name and surname with a space, and getDescription adds the Sex name
 * in parentheses.
 */
using UnityEngine;
using SQLite;

[System.Serializable]
public class Generality {
	[SerializeField] private int id;
	[SerializeField] private string name;
	[SerializeField] private string surname;
	[SerializeField] private Sex sex;

	public Generality () {
	}

	[PrimaryKey]
	public int Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}

	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	public string Surname {
		get {
			return surname;
		}
		set {
			surname = value;
		}
	}

	public Sex Sex {
		get {
			return sex;
		}
		set {
			sex = value;
		}
	}

	public string getDescription () {
		// For example, "Ann", "Lee" and a Sex value F give "Ann Lee (F)".
		return Name + " " + Surname + " (" + Sex.ToString() + ")";
	}

	public string getFullName () {
		return Name + " " + Surname;
	}
	
	public override string ToString () {
		return string.Format ("[Generality: Id={0}, Name={1}, Surname={2}, Sex={3}]", Id, Name, Surname, Sex);
	}
}

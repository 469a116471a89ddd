/*
 * Fills the five two-sided pages of a book model with text taken from Photon instantiation data,
 * translating each entry through the "Game" localization table. OnPhotonInstantiate stores the
 * data in PageValues and writes it onto this object's pages. SetupFakeBook writes the same
 * PageValues onto the held fake book, so it has text only after the networked copy has been
 * instantiated. Entries 0 to 9 are page keys in face order, and an optional entry 10 carries one
 * argument dictionary per face.
 */
using UnityEngine;
using Photon.Pun;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using System.Collections.Generic;

public class BookTextHandler : MonoBehaviour, IPunInstantiateMagicCallback
{
	/// <summary>
	/// Ten page strings, optionally followed by a Dictionary&lt;string, string&gt;[] of per-face
	/// arguments; a string may be a table key or plain text.
	/// </summary>
	public object[] PageValues;

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		PageValues = info.photonView.InstantiationData;
		SetupThisBook();
	}

	public void SetupThisBook()
	{
		SetupBook(transform);
	}

	public void SetupFakeBook()
	{
		ItemHolder itemholder = FindObjectOfType<ItemHolder>();
		
		SetupBook(itemholder.fakeItems["fakeBook"].Go.transform);
	}

	/// <summary>
	/// Each page has a front and a rear face, so page n shows entries 2n and 2n+1; for example,
	/// Page03 shows entries 6 and 7.
	/// </summary>
	public void SetupBook(Transform bookTransform)
	{
		Transform page00 = bookTransform.Find("Page00");
		page00.Find("TextFront").GetComponent<TextMeshPro>().text = GetPageString(0);
		page00.Find("TextRear").GetComponent<TextMeshPro>().text = GetPageString(1);

		Transform page01 = bookTransform.Find("Page01");
		page01.Find("TextFront").GetComponent<TextMeshPro>().text = GetPageString(2);
		page01.Find("TextRear").GetComponent<TextMeshPro>().text = GetPageString(3);

		Transform page02 = bookTransform.Find("Page02");
		page02.Find("TextFront").GetComponent<TextMeshPro>().text = GetPageString(4);
		page02.Find("TextRear").GetComponent<TextMeshPro>().text = GetPageString(5);

		Transform page03 = bookTransform.Find("Page03");
		page03.Find("TextFront").GetComponent<TextMeshPro>().text = GetPageString(6);
		page03.Find("TextRear").GetComponent<TextMeshPro>().text = GetPageString(7);

		Transform page04 = bookTransform.Find("Page04");
		page04.Find("TextFront").GetComponent<TextMeshPro>().text = GetPageString(8);
		page04.Find("TextRear").GetComponent<TextMeshPro>().text = GetPageString(9);
	}


	private string GetPageString(int page)
	{
		string PageValue = (string)PageValues[page];

		// An empty entry leaves that face blank without any table lookup.
		if (PageValue == "")
		{
			return "";
		}

		// Arguments apply only when the data has exactly 11 entries and this face has its own
		// dictionary; otherwise the plain lookup below is used.
		if (PageValues.Length == 11 && PageValues[10] != null)
		{
			Dictionary<string, string>[] dicts = (Dictionary<string, string>[])PageValues[10];

			if (dicts[page] != null)
			{
				Dictionary<string, string> pageDic = ResolveDic(dicts[page]);

				return new LocalizedString("Game", PageValue).GetLocalizedString(pageDic);
			}
		}

		LocalizedString localizedString = new LocalizedString("Game", PageValue);
		// A key that is missing from the table is shown as typed, so plain text passes through
		// unchanged.
		if (localizedString.IsEmpty || localizedString.GetLocalizedString().Contains("No translation found"))
		{
			return PageValue;
		}
		return localizedString.GetLocalizedString(); ;
	}


	/// <summary>
	/// Translates each argument value through the same table. It keeps the original value when the
	/// lookup is empty or reports a missing translation, so literal numbers or names pass through
	/// as they are.
	/// </summary>
	public static Dictionary<string, string> ResolveDic(Dictionary<string, string> values)
	{
		Dictionary<string, string> localizedDic = new Dictionary<string, string>();

		foreach (string key in values.Keys)
		{
			LocalizedString localizedString = new LocalizedString("Game", values[key]);
			if (localizedString.IsEmpty || localizedString.GetLocalizedString().Contains("No translation found"))
			{
				localizedDic.Add(key, values[key]);
			} else {
				localizedDic.Add(key, localizedString.GetLocalizedString());
			}
		}

		return localizedDic;
	}
}

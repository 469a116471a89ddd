/*
 * Shows localized text on a networked note and on the held fake note. The text key and an optional
 * argument dictionary arrive either as instantiation data or through one of two RPCs, and each
 * path redraws the note. SetupFakeNote copies the same text onto the fake note cached in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.StructWrapping;

public class NoteTextHandler : MonoBehaviourPun, IPunInstantiateMagicCallback
{
	public string TextValue;
	public Dictionary<string, string> LocalizationParams;
	private Transform FakeNoteTransform;

	// Start is called before the first frame update
	void Start()
	{
		ItemHolder itemholder = FindObjectOfType<ItemHolder>();
		FakeNoteTransform = itemholder.fakeItems["fakeNote"].Go.transform;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		// Entry 0 is the table key; a second entry, when present, is the argument dictionary.
		TextValue = (string)info.photonView.InstantiationData[0];

		if (info.photonView.InstantiationData.Length == 2)
		{	
			LocalizationParams = (Dictionary<string, string>)info.photonView.InstantiationData[1];
		}
		
		SetupNote();
	}

	[PunRPC]
	public void SetupTextRPC(string text)
	{
		TextValue = text;
		SetupNote();
	}

	[PunRPC]
	public void SetupTextWithDicRPC(string text, Dictionary<string, string> dic)
	{
		TextValue = text;
		LocalizationParams = dic;

		SetupNote();
	}

	public void SetupNote()
	{
		Setup(this.transform);
	}

	/// <summary>
	/// Relies on Start having cached FakeNoteTransform.
	/// </summary>
	public void SetupFakeNote()
	{
		Setup(FakeNoteTransform);
	}

	public void Setup(Transform noteTransform)
	{
		// Writes to the first TextMeshPro found below the note, inactive ones included.
		TextMeshPro TextToSet = (TextMeshPro)noteTransform.gameObject.GetComponentInChildren(typeof(TextMeshPro), true);
		if (LocalizationParams != null)
		{
			// Argument values are translated first with the book's fallback rules. The note's own
			// key has no such fallback and shows whatever the lookup returns.
			var resolvedDic = BookTextHandler.ResolveDic(LocalizationParams);
			TextToSet.text = new LocalizedString("Game", TextValue).GetLocalizedString(resolvedDic);
		}
		else
		{
			TextToSet.text = new LocalizedString("Game", TextValue).GetLocalizedString();
		}
	}
}

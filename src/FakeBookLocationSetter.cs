/*
 * Moves the fake book to one of three local positions, depending on whether its Book is closed on
 * the front cover, closed on the back, or open.
 */
using UnityEngine;

public class FakeBookLocationSetter : MonoBehaviour
{
	public Vector3 ClosedFrontPosition;
	public Vector3 ClosedBackPosition;
	public Vector3 OpenPosition;

	Book BookControl;

	// Start is called before the first frame update
	void Start()
	{
		BookControl = GetComponent<Book>();

		SetClosedFrontPosition();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetClosedFrontPosition()
	{
		transform.localPosition = ClosedFrontPosition;
	}

	public void SetClosedBackPosition()
	{
		transform.localPosition = ClosedBackPosition;
	}

	public void SetOpenPosition()
	{
		transform.localPosition = OpenPosition;
	}

	public void UpdatePosition()
	{
		// Fetched here as well, since UpdatePosition can be called before Start has run.
		if (BookControl == null)
		{
			BookControl = GetComponent<Book>();
		}

		if (BookControl.page == -1)
		{
			SetClosedFrontPosition();
			return;
		}
		// Page -1 means closed at the front, and the last page index means closed at the back.
		// With totalPages 6, page 5 uses ClosedBackPosition and pages 0 to 4 use OpenPosition.
		if (BookControl.page == BookControl.totalPages - 1)
		{
			SetClosedBackPosition();
			return;
		}

		SetOpenPosition();
	}

}

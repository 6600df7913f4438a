/*
 * Shows message dialogs one at a time on the scene's canvas and gives each caller a promise that
 * resolves with its message when that dialog's button is clicked. AddMessage queues the dialog,
 * and OnButton resolves it, drops it from the queue and opens the new head. Loading screens are
 * spawned under the same canvas but bypass the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using Promises;
using UnityEngine.UI;

public class GenericDialogManager : MonoBehaviour
{
	public GameObject DialogPrefab;
	public GameObject LoadingScreenPrefab;

	private class Dialog
	{
		public Deferred<string> Deffered;
		public GameObject GameObj;
		public string Message;
	}

	private GameObject canvas;
	private List<Dialog> queue = new List<Dialog>();

	void Awake()
	{
		Dependencies.Set(this);
	}

	public Promise<string> AddMessage(string message)
	{
		var deferred = new Deferred<string>();
		var promise = deferred.Promise();

		var dialog = new Dialog();
		dialog.Message = message;
		dialog.Deffered = deferred;
		queue.Add(dialog);
		
		// Only a message added to an empty queue opens at once. Later ones wait until OnButton
		// removes the head.
		if (queue.Count == 1)
		{
			OpenDialog(dialog);
		}

		return promise;
	}

	public GameObject Canvas
	{
		get
		{
			// The lookup by the "Canvas" tag is cached. Because Unity compares destroyed objects
			// as null, it also runs again after the canvas is destroyed.
			if (canvas == null)
			{
				canvas = GameObject.FindGameObjectWithTag("Canvas");
			}
			return canvas;
		}
	}

	private void OpenDialog(Dialog dialog)
	{
		var obj = Instantiate(DialogPrefab);
		obj.transform.SetParent(Canvas.transform, false);

		obj.transform.FindChild("Message").GetComponent<Text>().text = dialog.Message;
		obj.GetComponentInChildren<Button>().onClick.AddListener(() => OnButton(dialog));

		dialog.GameObj = obj;
	}

	public GameObject OpenLoadingScreen()
	{
		var obj = Instantiate(LoadingScreenPrefab);
		obj.transform.SetParent(Canvas.transform, false);
		return obj;
	}


	private void OnButton(Dialog dialog)
	{
		dialog.Deffered.Resolve(dialog.Message);

		if (queue.Contains(dialog))
		{
			queue.Remove(dialog);
		}
		
		// queue[0] is the oldest message still waiting, so dialogs open in the order they were
		// added.
		if (queue.Count > 0)
		{
			OpenDialog(queue[0]);
		}
	}
}

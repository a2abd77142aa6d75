/*
 * Base for pop-up dialogs: ShowDialog stores the data, runs Prepare to fill the view, then scales
 * the dialog panel open before calling Init; Close calls the data's OnDestroy, scales the panel
 * shut and destroys the object.
 */
using UnityEngine;
using DG.Tweening;

public abstract class BaseDialog<T, R> : SingletonPrefab<R>, IDialogView<T>
	where T : AbstractDialogData
	where R : SingletonPrefab<R>
{
	protected T data;

	public GameObject dialog;

	public virtual void ShowDialog (T data)
	{
		this.data = data;
		Prepare ();
	
		if (dialog != null) {
			gameObject.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
			gameObject.GetComponent<RectTransform> ().offsetMax = Vector2.zero;

			dialog.transform.localScale = Vector3.zero;
			// Init waits for the 0.3 second scale-up to finish, so button listeners are only added
			// once the panel is fully open.
			dialog.transform.DOScale (Vector3.one, 0.3f).OnComplete ((() => {
				Init ();
			}));
		} else {
			Init ();
		}
	}

	protected abstract void Init ();

	protected virtual void Prepare ()
	{
		
	}

	public void Close ()
	{
		if (data != null) {
			data.OnDestroy ();
		}


		if (dialog != null) {
			dialog.transform.localScale = Vector3.one;

			dialog.transform.DOScale (Vector3.zero, 0.2f).OnComplete ((() => {
				Destroy (gameObject);
			}));
		} else {
			Destroy (gameObject);
		}
	
	}
}

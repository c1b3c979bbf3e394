/*
 * Keeps a locked mission shut until the full game is bought, then hides its content. Until then,
 * entering the closing region shows the store and pauses the car until the store hides, and
 * leaving the region returns to Opened.
 */
using UnityEngine;

public class MissionLock : Mission
{
	// ロック中のオブジェクト
	protected GameObject mContent;
	
	static private Store.EventStoreHide ds;

	public override string GetTypeName()
	{
		return "Lock";
	}
	protected override void MissionElementLoad()
	{
		// It is found once at load and must exist, because the UnLock stage's enter handler
		// dereferences it.
		mContent = WJUtils.FindGameObjectByName(this.gameObject, "content");
	}

	
	protected override void SuperStart()
	{
		base.SuperStart ();
		// Adds the UnLock stage under its enum name, with the three handlers below.
		mPerformer.Add(MissionState.UnLock.ToString(), 
		               new EventStage(OnUnLockEnter),
		               new EventStage(OnUnLockUpdate),
		               new EventStage(OnUnLockExit)
		               );
	}
	
	
	protected override void OnUnopenedEnter(Stage stage)
	{
		if( Common.s_IsPurchasedAll )
		{
			this.State = MissionState.UnLock;
		}
		else
		{
			this.State = MissionState.Opened;
		}
	}
	protected override void OnOpenedUpdate(Stage stage)
	{	
		if( Common.s_IsPurchasedAll )
		{
			this.State = MissionState.UnLock;
		}
		else if( IsCarInClosingRegion() )
		{
			this.State = MissionState.Closing;	
		}
	}
	
	protected override void OnClosingEnter( Stage stage)
	{
		Store.ShowDialog();
		// The handler clears itself after resuming, so the car resumes once per showing. It is
		// assigned after ShowDialog and replaces any earlier handler.
		Store.OnHide = delegate() {
			Singleton<GameManager>.Instance.Car.Resume(); 
			Store.OnHide = null;
		}; 
		Singleton<GameManager>.Instance.Car.Pause();	
	}
	
	protected override void OnClosingUpdate( Stage stage)
	{
		if( Common.s_IsPurchasedAll )
		{
			this.State = MissionState.UnLock;
		}
		else if( !IsCarInClosingRegion() )
		{
			this.State = MissionState.Opened;
		}
	}
	
	
	protected virtual void OnUnLockEnter( Stage stage ) 
	{
		mContent.gameObject.SetActive( false );
	}
	
	protected virtual void OnUnLockUpdate( Stage stage ) {}
	protected virtual void OnUnLockExit( Stage stage ) {}
}

/*
 * Shows the player's rank as "#" plus the number. Each rank update also marks the social login
 * icon as logged in.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankUpdater : MonoBehaviour
{
	#region PublicFields

	public SocialLoginUI SocialLoginUI;
	private Text m_Text;

	#endregion

	#region PublicMethods

	private void Awake()
	{
		if (SocialLoginUI == null)
		{
			// Falls back to the nearest SocialLoginUI in the parents when none is assigned.
			SocialLoginUI = GetComponentInParent<SocialLoginUI>();
		}
	}

	private void OnEnable()
	{
		m_Text = GetComponent<Text>();
		// Writes the current rank before subscribing, because the event only covers later changes.
		updateRankText(Singleton<DataManager>.Instance.PlayerRank);
		Singleton<DataManager>.Instance.OnPlayerRankValueChanged += updateRankText;
	}

	private void OnDisable()
	{
		if (Singleton<DataManager>.Instance != null)
		{
			Singleton<DataManager>.Instance.OnPlayerRankValueChanged -= updateRankText;
		}
	}

	#endregion

	#region PrivateMethods

	private void updateRankText(int i_RankValue)
	{
		// A rank of 12 is shown as "#12". The icon is set to logged in on every update, including
		// the first one from OnEnable.
		m_Text.text = string.Format("#{0}", i_RankValue);
		SocialLoginUI.SetLoggedInIcon(true);
	}

	#endregion
}

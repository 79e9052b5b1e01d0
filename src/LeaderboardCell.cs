/*
 * Fills one leaderboard row with rank, name, score and a photo, taking the photo from
 * LeaderboardManager's shared cache by id.
 */
using UnityEngine;

public class LeaderboardCell : MonoBehaviour
{
	[HideInInspector]
	public Transform trans;
	[HideInInspector]
	public GameObject go;
	public int cellIndex;
	public DisplayNumber scriptDN_Ranking;
	public TextMesh Name;
	public DisplayNumber scriptDN_Score;
	public Renderer rendPicture;
	public string id;
	public Texture2D defaultPhoto;

	private void Awake()
	{
		trans = transform;
		go = gameObject;
	}

	/// <summary>
	/// Records the cell's index along with the row data; the other overload leaves cellIndex
	/// unchanged.
	/// </summary>
	public void SetDatas(int _cellIndex, int _ranking, string _name, int _score, string _id)
	{
		cellIndex = _cellIndex;
		scriptDN_Ranking.SetNumber(_ranking);
		Name.text = _name;
		scriptDN_Score.SetNumber(_score);
		id = _id;
		// Falls back to defaultPhoto when no photo is cached for this id or the cached entry is
		// null.
		if (LeaderboardManager.st.dictPhoto.ContainsKey(id) && LeaderboardManager.st.dictPhoto[id] != null)
		{
			SetPicture(LeaderboardManager.st.dictPhoto[id]);
		}
		else
		{
			SetPicture(defaultPhoto);
		}
	}

	public void SetDatas(int _ranking, string _name, int _score, string _id)
	{
		scriptDN_Ranking.SetNumber(_ranking);
		Name.text = _name;
		scriptDN_Score.SetNumber(_score);
		id = _id;
		if (LeaderboardManager.st.dictPhoto.ContainsKey(id) && LeaderboardManager.st.dictPhoto[id] != null)
		{
			SetPicture(LeaderboardManager.st.dictPhoto[id]);
		}
		else
		{
			SetPicture(defaultPhoto);
		}
	}

	public void SetPicture(Texture2D _texPicture)
	{
		// Reading material gives this renderer its own material instance, so the texture change
		// doesn't reach other cells.
		rendPicture.material.mainTexture = _texPicture;
	}
}

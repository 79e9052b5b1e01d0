/*
 * Shows a scrollable leaderboard by recycling a small set of cells. SetLeaderboardScores parses an
 * underscore-delimited string into scoreDatas, four tokens per entry, and ResetLeaderboard resizes
 * the scroll content and lays the cells out again. Each main-menu frame, UpdateLeaderboardCell
 * works out from ContentRoot's y which entry indices are visible, hides cells outside that range
 * and gives free cells to uncovered indices. When the list length is a whole multiple of 25 and
 * the view first reaches the bottom, it asks SystemManager for more scores and sets
 * isGettingMoreScore until new data arrives. Profile pictures are downloaded once per id and
 * cached in dictPhoto.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardManager : MonoBehaviour
{
	#region Member Variables
	/// <summary>
	/// Each entry takes four consecutive tokens, in this order: id, rank, name, score.
	/// </summary>
	private const int DATA_ELEMENTS_NUM = 4;
	/// <summary>
	/// Page size and initial capacity of scoreDatas; a count that is not a multiple of this stops
	/// further page requests.
	/// </summary>
	private const int SCORE_LIST_NUM = 25;
	/// <summary>
	/// Used both to place cells and to turn a scroll offset into an entry index.
	/// </summary>
	private const float CELL_HEIGHT = 0.225f;
	private struct ScoreData
	{
		public string id;
		public string rank;
		public string name;
		public string score;
	}

	public static LeaderboardManager st;

	public GameObject LeaderboardRoot;
	public Transform Prefab_Cell;
	public tk2dUIScrollableArea scrollArea;
	public TextMesh TextMeshPlayerName;
	public Renderer RendererPlayerPicture;
	public DisplayNumberScaled scriptDN_PlayerRanking;
	public DisplayNumber scriptDN_PlayerScore;
	[HideInInspector]
	public bool isGettingMoreScore = false;

	char[] delimiterChars = { '_' };
	ScoreData[] scoreDatas;
	ScoreData playerScoreData;
	/// <summary>
	/// A null value means a download is in flight; it is added before the request so the same id is
	/// not fetched twice.
	/// </summary>
	public Dictionary<string, Texture2D> dictPhoto;
	public Texture2D DefaultPhoto;

	private const float VISIBLE_CELL_NUM = 5f;	//visible Area / CELL_HEIGHT
	public Transform ContentRoot;
	float curMaxPosContentRoot;
	bool bLocatedBottom;
	bool hitScrollBottom = false;
	bool flagScrollBottom = false;

	int curMinCellIndex = 0;
	int curMaxCellIndex = 0;
	LeaderboardCell[] scriptCells;
	int cellNum;
	int curScoreDatasNum;
	int arrIdx;
	Transform transTemp;
	Vector3 vecTemp = Vector3.zero;
	#endregion

	#region Monobehaviour Functions
	void Awake()
	{
		st = this;
		scoreDatas = new ScoreData[SCORE_LIST_NUM];
		dictPhoto = new Dictionary<string, Texture2D>();

		scrollArea.VisibleAreaLength = CELL_HEIGHT * VISIBLE_CELL_NUM;
		curMaxPosContentRoot = scrollArea.ContentLength - scrollArea.VisibleAreaLength;
	}

	void Start()
	{
		scriptDN_PlayerRanking.SetNumber( 0 );

		// Whole cells that fit in the visible length plus two spares, so a row partly shown at
		// each edge still has a cell.
		cellNum = (int)(scrollArea.VisibleAreaLength / CELL_HEIGHT) + 2;
		scriptCells = new LeaderboardCell[cellNum];
		for( int i = 0; i < cellNum; i++ )
		{
			// Cells are stacked downward from ContentRoot and start hidden; UpdateLeaderboardCell
			// gives them their real positions and data.
			transTemp = PoolManager.Pools["UI"].Spawn( Prefab_Cell, ContentRoot.position + Vector3.down * i * CELL_HEIGHT, Quaternion.identity );
			transTemp.parent = ContentRoot;
			scriptCells[i] = transTemp.GetComponent<LeaderboardCell>();
			scriptCells[i].go.SetActive( false );
		}
	}

	public void SetActiveLeaderboard( bool _active )
	{
		LeaderboardRoot.SetActive( _active );
	}

	void Update()
	{
		if( SystemManager.st.systemState != SystemState.MainMenu ) return;

		UpdateLeaderboardCell();

		if( !SystemManager.st.IsSocialLoggedIn() ) return;
		// Example: 50 entries with no request pending allows another page, while 37 entries means
		// the list ended.
		if( curScoreDatasNum == 0 || (curScoreDatasNum % SCORE_LIST_NUM) != 0 || isGettingMoreScore ) return;

		if( ContentRoot.localPosition.y >= curMaxPosContentRoot )
		{
			bLocatedBottom = true;
		}
		else
			bLocatedBottom = false;

		if( bLocatedBottom )
		{
			// Edge detection: hitScrollBottom is true only on the first frame at the bottom, so
			// each arrival there sends one request.
			if( !flagScrollBottom )
			{
				hitScrollBottom = true;
				flagScrollBottom = true;
			}
			else
				hitScrollBottom = false;
		}
		else
		{
			flagScrollBottom = false;
			hitScrollBottom = false;
		}

		if( hitScrollBottom )
		{
			SystemManager.st.GetMoreHighScoresNext();
			isGettingMoreScore = true;
		}
	}
	#endregion

	#region Function
	void DeaciveAllCell()
	{
		for( int i = 0; i < cellNum; i++ )
			scriptCells[i].go.SetActive( false );
	}

	void UpdateLeaderboardCell()
	{
		// Example: y of 0.5 gives min index 2 (0.5/0.225 is about 2.2) and max (0.5+1.125)/0.225,
		// about 7.2, so 7, clamped to count minus 1. With no entries the max becomes -1 and
		// nothing is activated.
		curMinCellIndex = (int)(ContentRoot.localPosition.y / CELL_HEIGHT);
		if( curMinCellIndex < 0 ) curMinCellIndex = 0;
		curMaxCellIndex = (int)((ContentRoot.localPosition.y + scrollArea.VisibleAreaLength) / CELL_HEIGHT);
		if( curMaxCellIndex > curScoreDatasNum - 1 ) curMaxCellIndex = curScoreDatasNum - 1;

		//Deactivate Cells
		for( int i = 0; i < cellNum; i++ )
		{
			if( scriptCells[i].go.activeSelf )
			{
				if( scriptCells[i].cellIndex < curMinCellIndex || scriptCells[i].cellIndex > curMaxCellIndex )
					scriptCells[i].go.SetActive( false );
			}
		}

		//Activate Cells
		for( int i = curMinCellIndex; i <= curMaxCellIndex; i++ )
		{
			// An index already shown by an active cell is skipped; otherwise the first inactive
			// cell is moved there and filled.
			bool alreadyActive = false;
			for( int j = 0; j < cellNum; j++ )
			{
				if( scriptCells[j].go.activeSelf && scriptCells[j].cellIndex == i )
				{
					alreadyActive = true;
					break;
				}
			}

			if( !alreadyActive )
			{
				for( int j = 0; j < cellNum; j++ )
				{
					if( !scriptCells[j].go.activeSelf )
					{
						scriptCells[j].go.SetActive( true );
						scriptCells[j].trans.position = ContentRoot.position + Vector3.down * i * CELL_HEIGHT;
						// Convert.ToInt32 throws FormatException if the rank or score token is not
						// numeric.
						scriptCells[j].SetDatas( i, Convert.ToInt32( scoreDatas[i].rank ), scoreDatas[i].name, Convert.ToInt32( scoreDatas[i].score ), scoreDatas[i].id );
						break;
					}
				}
			}
		}
	}


	/// <summary>
	/// Expects at least id and name separated by an underscore; further tokens are ignored.
	/// </summary>
	public void SetPlayerInfo( string loginDataBuffer )
	{
		string[] splitData = loginDataBuffer.Split( delimiterChars );
		playerScoreData.id = splitData[0];
		playerScoreData.name = splitData[1];

		TextMeshPlayerName.text = playerScoreData.name;

		if( dictPhoto.ContainsKey( playerScoreData.id ) )
		{
			if( dictPhoto[playerScoreData.id] != null )
				RendererPlayerPicture.material.mainTexture = dictPhoto[playerScoreData.id];
		}
		else
			StartCoroutine( "DownloadPlayerPicture" );
	}

	/// <summary>
	/// On success it also lays the cells out again; on failure DefaultPhoto is cached, so the id is
	/// not retried.
	/// </summary>
	IEnumerator DownloadPlayerPicture()
	{
		dictPhoto.Add( playerScoreData.id, null );

		WWW www = new WWW( "https://www.google.com/s2/photos/profile/" + playerScoreData.id + "?sz=64" );
		yield return www;

		if( www.error == null )
		{
			dictPhoto[playerScoreData.id] = www.texture;
			RendererPlayerPicture.material.mainTexture = dictPhoto[playerScoreData.id];
			DeaciveAllCell();
			UpdateLeaderboardCell();
		}
		else
			dictPhoto[playerScoreData.id] = DefaultPhoto;
	}

	public void SetPlayerScoreData( string playerScoreDataBuffer )
	{
		string[] splitData = playerScoreDataBuffer.Split( delimiterChars );
		playerScoreData.rank = splitData[0];
		playerScoreData.score = splitData[1];

		scriptDN_PlayerRanking.SetNumber( Convert.ToInt32( playerScoreData.rank ) );
	}

	public void SetLeaderboardScores( string scoreDataBuffer )
	{
		string[] splitData = scoreDataBuffer.Split( delimiterChars );
		// While a page request is pending, an unchanged entry count means no new scores; it
		// returns with isGettingMoreScore still set.
		if( isGettingMoreScore && curScoreDatasNum == (splitData.Length / DATA_ELEMENTS_NUM) ) return;

		// Example: 100 tokens give 25 entries, and leftover tokens are dropped by integer
		// division. The count is capped at 999, and the array is replaced only when it must grow.
		curScoreDatasNum = splitData.Length / DATA_ELEMENTS_NUM;
		if( curScoreDatasNum > 999 ) curScoreDatasNum = 999;
		if( curScoreDatasNum > scoreDatas.Length ) scoreDatas = new ScoreData[curScoreDatasNum];

		arrIdx = -1;
		for( int i = 0; i < curScoreDatasNum; i++ )
		{
			scoreDatas[i].id = splitData[++arrIdx];
			scoreDatas[i].rank = splitData[++arrIdx];
			scoreDatas[i].name = splitData[++arrIdx];
			scoreDatas[i].score = splitData[++arrIdx];
		}

		ResetLeaderboard();
	}

	void ResetLeaderboard()
	{
		// Read before ContentLength changes so the scroll position can be restored after a page is
		// appended.
		float curPosYScoreListContent = ContentRoot.localPosition.y;
		scrollArea.ContentLength = curScoreDatasNum * CELL_HEIGHT;
		curMaxPosContentRoot = scrollArea.ContentLength - scrollArea.VisibleAreaLength;

		if( isGettingMoreScore )
		{
			isGettingMoreScore = false;
			vecTemp = ContentRoot.localPosition;
			vecTemp.y = curPosYScoreListContent;
			ContentRoot.localPosition = vecTemp;
		}

		DeaciveAllCell();
		UpdateLeaderboardCell();

		//사진 없으면 로드
		for( int i = 0; i < curScoreDatasNum; i++ )
		{
			if( dictPhoto.ContainsKey( scoreDatas[i].id ) )
				continue;
			else
			{
				if( dictPhoto.ContainsKey( scoreDatas[i].id ) && dictPhoto[scoreDatas[i].id] == null )
					continue;
				else
					StartCoroutine( "DownloadPicture", scoreDatas[i].id );
			}
		}
	}

	/// <summary>
	/// On success it updates the player picture if the id matches, then the first active cell
	/// showing that id.
	/// </summary>
	IEnumerator DownloadPicture( string _id )
	{
		string tempId = _id;
		dictPhoto.Add( tempId, null );

		WWW www = new WWW( "https://www.google.com/s2/photos/profile/" + tempId + "?sz=64" );
		yield return www;

		if( www.error == null )
		{
			dictPhoto[tempId] = www.texture;
			if( tempId == playerScoreData.id )
				RendererPlayerPicture.material.mainTexture = dictPhoto[tempId];

			for( int i = 0; i < cellNum; i++ )
			{
				if( scriptCells[i].go.activeSelf && scriptCells[i].id == tempId )
				{
					scriptCells[i].SetPicture( dictPhoto[tempId] );
					break;
				}
			}
		}
		else
			dictPhoto[tempId] = DefaultPhoto;
	}

	#endregion
}

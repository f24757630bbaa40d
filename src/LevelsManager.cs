/*
 * Builds the brick layout from text files in Resources/Levels. GetLevel calls LoadLevel and then
 * CreateLevel. LoadLevel reads the level number, paddle-hit limit and three star targets from the
 * first five lines, and reads brick codes from the lines after them. CreateLevel places a brick
 * for each cell of a 12 × 10 grid and counts the ones that must be cleared in SumBricks.
 * GameManager uses SumBricks, LimitLevel and the targets, and GetStarsLevel scores the round
 * against those targets.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {
	
	public static LevelsManager Instance { get; set; }
	
	const int ROW = 12, COL = 10;
	
	[HideInInspector]
	public int TargetStar1, TargetStar2, TargetStar3, LimitLevel, LevelNumber;
	
	public GameObject brick;
	public GameObject parentBrick;
	
	public Material[] Materials;
	public Sprite[] spritesBricks;
	/// <summary>
	/// Origin of the grid; the first brick sits one spacing step right of startX and one step below
	/// startY.
	/// </summary>
	public float startY, startX;
	
	
	private int[,] matrix;
	
	public TextAsset itemsDB;
	
	public int SumBricks;
	
	void Awake () {
		if (Instance != null) {
			return;
		}	
		
		Instance = this;
		
		// The grid is made in Awake, so GetLevel can only run after it; GameManager calls GetLevel
		// from Start, which runs later.
		matrix = new int[ROW, COL];
		// Fills the grid with random values first; LoadLevel overwrites only the rows that the
		// file contains.
		zeroMat();
	}
	
	/// <summary>
	/// One star for each target the score reaches; with targets 1000, 2000 and 3000, a score of
	/// 2500 gives 2.
	/// </summary>
	public int GetStarsLevel(){
		int starts = 0;
		if(GameManager.Instance.Score >= TargetStar1) {
			starts += 1;
		}
		
		if(GameManager.Instance.Score >= TargetStar2) {
			starts += 1;
		}
		if(GameManager.Instance.Score >= TargetStar3) {
			starts += 1;
		}
		return starts;
	}
	public void UpdateTriggers() {
	}
	
	public int GetMaxLevel()
	{
		// Counts every text asset in Resources/Levels.
		var items = Resources.LoadAll<TextAsset> ("Levels/");  
		return items.Length;
	}
	public void GetLevel(int level)
	{
		LoadLevel (level);
		CreateLevel ();
	}
	
	private void LoadLevel( int level )
	{
		itemsDB = Resources.Load("Levels/"+ level.ToString()) as TextAsset;
		string textData = itemsDB.text.ToString();
		string[] lines = textData.Split (new[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		
		if (string.IsNullOrEmpty(lines.ToString ()))
		{
			level--;
			lines = System.IO.File.ReadAllLines(Application.dataPath + "/Resouces/Levels/"+ level.ToString() +".txt");
		}
		
		int row = 0;
		
		for ( int i = 0; i < lines.Length; i++)
		{
			if( i == 0) {
				// A line that does not parse leaves its field at 0.
				int.TryParse( lines[i].ToString(), out LevelNumber);
			}else if( i == 1) {
				int.TryParse( lines[i].ToString(), out LimitLevel);
			}else if( i == 2) {
				int.TryParse( lines[i].ToString(), out TargetStar1);
			}else if( i == 3) {
				int.TryParse( lines[i].ToString(), out TargetStar2);
			}else if( i == 4) {
				int.TryParse( lines[i].ToString(), out TargetStar3);
			}else{
				
				// Each cell is two characters followed by one separator, so column c starts at
				// character 3c; "10 20 99…" gives 10, 20, 99. A row needs at least 29 characters.
				int substring = 0;
				for( int col = 0; col <  COL ; col++)
				{
					int.TryParse( lines[i].Substring( substring, 2), out matrix[row, col]);
					substring += 3;
				}
				row ++;
			}
		}
		// The requested level number replaces the one read from the first line.
		LevelNumber = level;
		// Caches the limit under "TargetLevel" plus the level number when it is positive and
		// differs from the stored value.
		if( PlayerPrefs.GetInt ("TargetLevel" + level  ) != LimitLevel && LimitLevel > 0)
		{
			PlayerPrefs.SetInt ("TargetLevel" + level , LimitLevel);
		}
		
		Debug.Log ("LEVEL: " + LevelNumber + "  " + "Limit: " + LimitLevel + " " + TargetStar1 + "/" + TargetStar2 + "/" + TargetStar3);
	}
	
	
	void Update () {
		
	}
	
	public void CreateLevel()
	{
		float y = 0, x = 0;
		// Resets the count so a second build does not add to the first one's total.
		if( SumBricks > 0 ) {
			SumBricks = 0;
		}
		for (int row = 0; row < ROW; row++) {
			x = 0;
			// The y offset grows before the first row is placed, so each row sits one brick height
			// plus 0.015 lower; with a scale of 0.5, row 0 is at startY − 0.515.
			y += brick.transform.localScale.y + 0.015f;
			for (int col = 0; col < COL; col++) {
				x += brick.transform.localScale.x + 0.015f;
				// Code 20 (block, which can't be destroyed) and code 99 are not counted, and 99
				// places no brick at all, so SumBricks counts only bricks that can be destroyed.
				if( matrix[row, col] != 20 && matrix[row, col] != 99 )
				{
					SumBricks ++;
				}
				if( matrix[row, col] != 99 )
				{
					Vector3 posBrick = new Vector3(startX + x, startY-y);
					GameObject thisBrick = Instantiate(brick, posBrick, Quaternion.identity) as GameObject;
					setBlockMaterial(thisBrick, matrix[row,col]);
					thisBrick.transform.SetParent(parentBrick.transform);
					thisBrick.tag = "Brick";
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a file code to the brick's type; codes not listed keep the prefab's default type.
	/// </summary>
	public void setBlockMaterial(GameObject block, int index) {
		
		switch (index) {
		case 23:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.gold;
			break;
		case 22:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.silver;
			break;
		case 21:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.bronze;
			break;
		case 20:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.block;
			break;
		case 10:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.blue;
			break;
		case 11:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.green;
			break;
		case 12:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.white;
			break;
		case 13:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.purple;
			break;
		case 14:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.red;
			break;
		case 15:
			block.GetComponentInChildren<Block_Script>().CurrentType = Block_Script.TypeBrick.yellow;
			break;
		default:
			break;
		}
		
	}
	private void zeroMat()
	{
		for( int i = 0; i < ROW; i++)
		{
			for( int j = 0; j < COL; j++ )
			{
				matrix[i,j] = Random.Range(0, Materials.Length - 1);
				if(matrix[i,j] == 0)
				{
					matrix[i,j] = Random.Range(0, Materials.Length - 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Reads only the limit on the second line of a level file; SaveLevel uses it to cache the next
	/// level's limit. It also replaces itemsDB.
	/// </summary>
	public int GetDataLevel(int level) {
		itemsDB = Resources.Load("Levels/"+ level.ToString()) as TextAsset;
		string textData = itemsDB.text.ToString();
		string[] lines = textData.Split (new[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		Debug.Log ( lines[0]);
		if (string.IsNullOrEmpty(lines.ToString ()))
		{
			lines = System.IO.File.ReadAllLines(Application.dataPath + "/Resouces/Levels/"+ (level - 1).ToString() +".txt");
		}
		
		int limit;
		int.TryParse( lines[1].ToString() , out limit);
		
		return limit;
	}
}

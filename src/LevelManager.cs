/*
 * Picks a level layout and applies it to a Game by moving pooled pins, diamonds and obstacles onto
 * a Level's marker transforms. Levels come from LevelConfig groups chosen by strike count,
 * shuffled, with a running position that steps through the chosen group; tutorial levels are
 * indexed directly by strike count. Randomize is the entry point: it records the level, then
 * setLevelPins, setLevelDiamonds and setLevelObstacles place everything. Editor-button methods
 * rebuild the config list, reshuffle, preview a level for CurrentStrike and assign shared
 * materials to level markers.
 */
using System.Collections.Generic;
using EasyEditor;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public Mesh PinsLevelEditorMesh;
    public bool IsDebugEnabled;
    public Material PinMaterial;
    public Material PinDestMaterial;
    public Material ObstacleMaterial;
    public Material Diamond1Material;
    public Material Diamond2Material;

    [Inspector(group = "Editor Button")]
    public int CurrentStrike = 1;

    [Inspector(group = "Levels Positions")]
    public Game Game;

    public LevelConfig[] LevelsConfig;

    public Level[] TutorialLevel;

    /// <summary>
    /// A single position shared by all groups; the next level index is this modulo the chosen
    /// group's size.
    /// </summary>
    private int m_RandomLevelPosition;

    private Level m_PrevLevel;
    private Level m_CurrentLevel;
    
    /// <summary>
    /// Purple diamonds appear only after enough levels have gone by; m_PurpleDiamondCount counts
    /// levels since purple diamonds were last placed.
    /// </summary>
    private bool m_IsPurpleDiamondAllowed;
    private int m_PurpleDiamondCount = 1;

    [Inspector(group = "Editor Button")]
    public void RebuildLevels()
    {
        LevelsConfig = GetComponentsInChildren<LevelConfig>();
    }

    [Inspector(group = "Editor Button")]
    public void RandomizePins()
    {
        // With no game given, the Game field already set is used.
        Randomize(null, CurrentStrike);
    }

    [Inspector(group = "Editor Button")]
    public void ShuffleLevelsList()
    {
        shuffleAll();
    }

    [Inspector(group = "Editor Button")]
    public void SetMaterials()
    {
        // sharedMaterial changes the material shared by the renderer instead of making a
        // per-object copy.
        foreach (LevelConfig levelConfig in LevelsConfig)
        {
            foreach (Level level in levelConfig.Levels)
            {
                foreach (PinPos pinPos in level.PinsTransformPositions)
                {
                    pinPos.GetComponent<MeshRenderer>().sharedMaterial = PinMaterial;
                    if (pinPos.MoveDest != null)
                    {
                        pinPos.MoveDest.GetComponent<MeshRenderer>().sharedMaterial = PinDestMaterial;
                    }

                    if (pinPos.RotatePivot != null)
                    {
                        pinPos.RotatePivot.GetComponent<MeshRenderer>().sharedMaterial = PinDestMaterial;
                    }
                }

                foreach (Transform transform in level.Diamond1)
                {
                    transform.GetComponent<MeshRenderer>().sharedMaterial = Diamond1Material;
                }

                foreach (Transform transform in level.Diamond2)
                {
                    transform.GetComponent<MeshRenderer>().sharedMaterial = Diamond2Material;
                }

                if (level.ObstaclePosition != null)
                {
                    level.ObstaclePosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }

                if (level.MovingObstaclePosition != null)
                {
                    level.MovingObstaclePosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }

                if (level.HalfCirclePosition != null)
                {
                    level.HalfCirclePosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }
                
                if (level.RotatingWallPosition != null)
                {
                    level.RotatingWallPosition.GetComponent<MeshRenderer>().sharedMaterial = ObstacleMaterial;
                }
            }
        }
    }

    void Awake()
    {
        // Shuffles on start so the level order differs from run to run.
        shuffleAll();
    }

    private void shuffleAll()
    {
        // Resets the position so each reshuffled order is walked from its start.
        m_RandomLevelPosition = 0;
        foreach (LevelConfig levelConfig in LevelsConfig)
        {
            levelConfig.Shuffle();
        }
    }

    public void SetTutorialLevel(Game i_Game)
    {
        // CurrentStrikes is both the strike count and the index into TutorialLevel, so it must be
        // below TutorialLevel.Length.
        Randomize(i_Game, Singleton<DataManager>.Instance.CurrentStrikes, TutorialLevel[Singleton<DataManager>.Instance.CurrentStrikes]);
    }

    public void Randomize(Game i_Game = null, int i_CurrentStrikes = 1, Level i_Level = null)
    {
        if (i_Game != null)
        {
            Game = i_Game;
        }

        m_PrevLevel = m_CurrentLevel;
        // An explicit level overrides the strike-based pick.
        m_CurrentLevel = i_Level == null ? getLevelByStrikes(i_CurrentStrikes) : i_Level;

        if (IsDebugEnabled)
        {
            Debug.LogError(string.Format("Randomizing...Group {0} Level: {1} StrikesLevel: {2}", m_CurrentLevel.transform.parent.name, m_CurrentLevel.name, i_CurrentStrikes));
        }

        // Without a pin pool the level is recorded but nothing is placed.
        if (Game.PinPool != null)
        {
            setLevelObjects(m_CurrentLevel);
        }
    }

    private Level getLevelByStrikes(int i_Strikes)
    {
        List<Level> selectedList = null;
        foreach (LevelConfig levelConfig in this.LevelsConfig)
        {
            // The first config in array order whose range covers the strike count is used.
            if (levelConfig.IsBetween(i_Strikes))
            {
                selectedList = levelConfig.Levels;
                break;
            }
        }

        if (selectedList == null)
        {
            // When no config covers the strike count, a random config is chosen from index 1
            // upward, so LevelsConfig[0] is the fallback only when it is the only config.
            int rnd = Random.Range(Mathf.Min(1, LevelsConfig.Length - 1), LevelsConfig.Length);
            selectedList = LevelsConfig[rnd].Levels;
        }

        // Example: position 7 with 3 levels gives index 1. A group with no levels throws
        // DivideByZeroException here.
        int levelIndex = m_RandomLevelPosition % selectedList.Count;
        m_RandomLevelPosition = m_RandomLevelPosition + 1;

        return selectedList[levelIndex];
    }

    private void setLevelObjects(Level i_Level)
    {
        setLevelPins(i_Level);
        setLevelDiamonds(i_Level);
        setLevelObstacles(i_Level);
    }

    private void setLevelPins(Level i_Level)
    {
        int currPinPosIndex = 0;

        // All pins are hidden and reset, and only as many as the level has positions are shown
        // again.
        Game.PinPool.HideAll();

        Game.PinsNumberToHit = i_Level.PinsTransformPositions.Length;

        foreach (Pin pin in Game.PinPool.Pins)
        {
            pin.ResetPin();
        }

        foreach (PinPos pinPos in i_Level.PinsTransformPositions)
        {
            // Pins are taken from the pool in order, so the pool needs at least as many pins as
            // the level has positions.
            Pin selectedPin = Game.PinPool.Pins[currPinPosIndex];

            // Copies x and z from the marker but keeps the pin's own height.
            selectedPin.transform.localPosition = new Vector3(pinPos.transform.localPosition.x, selectedPin.transform.localPosition.y, pinPos.transform.localPosition.z);
            selectedPin.transform.rotation = pinPos.transform.rotation;

            // A move destination wins over a rotate pivot when a marker has both.
            if (pinPos.MoveDest != null)
            {
                selectedPin.Move = true;
                // The destination marker's local position is added to the pin marker's to get the
                // target.
                selectedPin.DestVector = pinPos.transform.localPosition + pinPos.MoveDest.transform.localPosition;
            }
            else if (pinPos.RotatePivot != null)
            {
                selectedPin.Rotate = true;
                selectedPin.DestVector = pinPos.transform.localPosition + pinPos.RotatePivot.transform.localPosition;
                selectedPin.RotateAxis = pinPos.RotateAxis;
            }

            selectedPin.gameObject.SetActive(true);

            currPinPosIndex++;
        }
    }

    private void setLevelDiamonds(Level i_Level)
    {
        m_IsPurpleDiamondAllowed = false;
        // Post-increment compares the old count. With PurpleDiamondsCounter 3, the checks see 1, 2
        // and 3 and fail, then the fourth level sees 4 and allows purple.
        if (m_PurpleDiamondCount++ > Singleton<GameManager>.Instance.PurpleDiamondsCounter)
        {
            m_IsPurpleDiamondAllowed = true;
        }

        foreach (Diamond diamond in Game.Diamonds1)
        {
            if (diamond != null)
            {
                diamond.gameObject.SetActive(false);
            }
        }

        foreach (Diamond diamond in Game.Diamonds2)
        {
            if (diamond != null)
            {
                diamond.gameObject.SetActive(false);
            }
        }

        // Diamonds are matched by index, so Game.Diamonds1 needs at least as many entries as the
        // level's Diamond1.
        for (int i = 0; i < i_Level.Diamond1.Length; i++)
        {
            if (Game.Diamonds1[i] != null &&
                i_Level.Diamond1[i] != null)
            {
                Game.Diamonds1[i].gameObject.SetActive(true);
                Game.Diamonds1[i].SetPosition(i_Level.Diamond1[i]);
            }
        }

        if (m_IsPurpleDiamondAllowed)
        {
            for (int i = 0; i < i_Level.Diamond2.Length; i++)
            {
                if (Game.Diamonds2[i] != null &&
                    i_Level.Diamond2[i] != null)
                {
                    // Placing any purple diamond restarts the count. A level with none leaves it
                    // growing, so purple stays allowed on later levels.
                    m_PurpleDiamondCount = 1;
                    Game.Diamonds2[i].gameObject.SetActive(true);
                    Game.Diamonds2[i].SetPosition(i_Level.Diamond2[i]);
                }
            }
        }
    }

    private void setLevelObstacles(Level i_Level)
    {
        // Each obstacle is shown only when the level has a marker for it, and hidden otherwise.
        if (Game.Obstacle != null)
        {
            if (i_Level.ObstaclePosition != null)
            {
                Game.Obstacle.SetActive(true);

                Game.Obstacle.transform.localPosition = i_Level.ObstaclePosition.localPosition;
                Game.Obstacle.transform.rotation = i_Level.ObstaclePosition.rotation;
                Game.Obstacle.transform.localScale = i_Level.ObstaclePosition.localScale;
            }
            else
            {
                Game.Obstacle.SetActive(false);
            }
        }

        if (Game.MovingObstacle != null)
        {
            Game.MovingObstacle.SetActive(false);
            if (i_Level.MovingObstaclePosition != null)
            {
                Game.MovingObstacle.SetActive(true);
                // The moving obstacle takes position and rotation but keeps its own scale.
                Game.MovingObstacle.transform.localPosition = i_Level.MovingObstaclePosition.localPosition;
                Game.MovingObstacle.transform.rotation = i_Level.MovingObstaclePosition.rotation;
            }
            else
            {
                Game.MovingObstacle.SetActive(false);
            }
        }

        if (Game.HalfCircle != null)
        {
            Game.HalfCircle.SetActive(false);
            if (i_Level.HalfCirclePosition != null)
            {
                Game.HalfCircle.transform.localPosition = i_Level.HalfCirclePosition.localPosition;
                Game.HalfCircle.transform.rotation = i_Level.HalfCirclePosition.rotation;
                // Takes x and z scale from the marker but keeps the half circle's own y scale.
                Game.HalfCircle.transform.localScale = Vector3.right * i_Level.HalfCirclePosition.localScale.x + Vector3.forward * i_Level.HalfCirclePosition.localScale.z + Vector3.up * Game.HalfCircle.transform.localScale.y;
                Game.HalfCircle.SetActive(true);
            }
            else
            {
                Game.HalfCircle.SetActive(false);
            }
        }
        
        if (Game.RotatingWall != null)
        {
            Game.RotatingWall.SetActive(false);
            if (i_Level.RotatingWallPosition != null)
            {
                Game.RotatingWall.transform.localPosition = i_Level.RotatingWallPosition.localPosition;
                Game.RotatingWall.transform.rotation = i_Level.RotatingWallPosition.rotation;
                Game.RotatingWall.transform.localScale = i_Level.RotatingWallPosition.localScale;
                Game.RotatingWall.SetActive(true);
            }
            else
            {
                Game.RotatingWall.SetActive(false);
            }
        }
    }
}

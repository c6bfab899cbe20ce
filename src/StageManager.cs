/*
 * Runs a vertically scrolling stage. Trap groups and background blocks are spawned below the
 * camera as it moves down. The class also drives score, gravity reversal, lucky spin, pause,
 * revive and game over. Update compares the camera's y with lastTrapGroupReachY and
 * lastBgBlockReachY, spawns a batch and moves those marks down. Each spawned list keeps only its
 * newest entries and recycles the oldest. Gravity reversal chains a time-scale tween,
 * CoDoSwitchGravity and CoReverseGravityBack, all guarded by isReversed. RestartGame and
 * ResetStage recycle everything; RebuildStage then clears the lists and restores gravity, time
 * scale and flags once the player's reset calls back.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Amount lastBgBlockReachY drops after each background block, so a batch of five blocks covers
    /// 5.5 units.
    /// </summary>
    private float bgBlockGap = 1.1f;
    private float reverseGravityDuration = 7f;
    private float reversePauseTime = 2f;
    /// <summary>
    /// Percent chance, compared against 0 to 100, that a spawned trap group carries an item at all.
    /// </summary>
    private float itemRate = 2.5f;
    /// <summary>
    /// Percent of item rolls that become a reverse item; 0 to 50 inclusive passes, so 51 of 100
    /// values. While gravity is reversed, every item is a lucky spin.
    /// </summary>
    private float reverseRate = 50f;
    
    /// <summary>
    /// Percent chance that a spawned trap group gets a star in its basket.
    /// </summary>
    private float starRate = 10f;
    /// <summary>
    /// Also used as the number of background blocks per batch in Update.
    /// </summary>
    [SerializeField] private int numTrapsPerSpawn = 5;
    /// <summary>
    /// Number of traps limit on screen. The rest will be recycled.
    /// </summary>
    [Tooltip("Number of traps limit on screen. The rest will be recycled.")]
    [SerializeField] private int numTrapsLimit = 10;
    [SerializeField] private int numBgBlocksLimit = 20;

    /// <summary>
    /// When set, SetUpStage rotates stageLock by 180 degrees about z.
    /// </summary>
    [SerializeField] private bool isUpSideDown;

    private List<Basket> listBaskets = new List<Basket>();
    private List<BgBlock> listBgBlocks = new List<BgBlock>();
    private List<Block> listBlocks = new List<Block>();
    private List<int> listUnlockedBalls = new List<int>();
    private List<TrapGroup> listTraps = new List<TrapGroup>();
    /// <summary>
    /// World y of the lowest point of the newest trap group. The next group is placed here, so
    /// groups in one batch stack downward one after another.
    /// </summary>
    private float lastTrapGroupReachY;
    private float lastBgBlockReachY;
    [SerializeField] private Transform[] borders;

    [SerializeField] private Transform stageLock;

    /// <summary>
    /// Number of traps available
    /// </summary>
    [Tooltip("Number of traps available")]
    public int NumTraps;

    [SerializeField] private ParticleSystem eGravityWind;
    private bool isReversed { get; set; }
    /// <summary>
    /// Default gravity captured in Start; RebuildStage restores it, which undoes any reversal in
    /// progress.
    /// </summary>
    private Vector2 gravity { get; set; }
    [SerializeField] private List<int> listTrapsNotFlippable;
    [SerializeField] private ParticleSystem eHighScore;

    [SerializeField] private AudioClip sfxHighScore;
    [SerializeField] private AudioClip sfxReverseWind;

    [SerializeField] private int starReward = 25;

    private float difficultyIncreaseRate = 10f;
    /// <summary>
    /// Only set by SpawnTrapGroup past 40 levels, as the percent chance of choosing from the
    /// hardest ID range.
    /// </summary>
    private float difficultyPercentage = 0f;
    private int difficultyGap = 10;

    public Transform StageField;
    /// <summary>
    /// Set by PendDeath and read by OnRevive to place the player.
    /// </summary>
    private Vector2 revivePos { get; set; }
    /// <summary>
    /// When non-empty, overrides the chosen trap ID by cycling through these IDs in order, and
    /// stops items from spawning.
    /// </summary>
    public int[] VideoTrapIndexes;
    private int currentVideoTrap;

    /// <summary>
    /// ID of the last spawned trap group. It keeps the same ID from appearing twice in a row.
    /// During the tutorial it counts up from -4.
    /// </summary>
    private int currentTrap { get; set; }

    public int LevelsPassed { get; set; }
    public int FailedTimes { get; set; }
    public int StartTrap { get; set; }
    public float DefaultTimescale = 1f;
    public int Score { get; set; }
    public int Combo { get; set; }

    private bool isPaused {get;set;}
    private bool isNewHiScore {get;set;}
    private bool isStageReady { get; set; }

    private void Start()
    {
        PlayerController.Instance.StageManager = this;
        gravity = Physics2D.gravity;

        // Before the tutorial is done, isStageReady stays false here, so Update spawns nothing
        // until SetUpStage or RebuildStage runs.
        if (!GlobalManager.IsTutDone)
        {
            currentTrap = StartTrap = -4;
        }
        else
        {
            SetUpStage();
        }
        Time.timeScale = DefaultTimescale;
    }

    public void SwitchDirection(){
    }

    /// <summary>
    /// Marks the stage ready so Update starts spawning. The background mark starts half a screen
    /// height up.
    /// </summary>
    public void SetUpStage(){
        isStageReady = true;
        stageLock.localEulerAngles = new Vector3(0f, 0f, isUpSideDown ? 180 : 0);
        lastBgBlockReachY = GlobalManager.ScreenSize.y / 2;
        listUnlockedBalls = new List<int>();
    }

    public void StartGame(){
        // A start request while paused only resumes; score and counters are left as they are.
        if (isPaused)
        {
            ResumeGame();
        }
        else{
        PlayerController.Instance.Activate();
        CinemachineCameraController.Instance.StartFollowing();

        Score = 0;
        UIController.Instance.ShowScore(Score, 0, false, false);

        //Ball 23 - 50 Games
        if (!DataController.Instance.Data.BallIDs.Contains(23))
        {
            DataController.Instance.Stats.GamePlayCount++;
            if (DataController.Instance.Stats.GamePlayCount >= 50)
            {
                DataController.Instance.Data.BallIDs.Add(23);
                AssetController.Instance.UnlockBall(23);
                listUnlockedBalls.Add(23);
            }
            else
            {
                AssetController.Instance.UpdateBallUC(23, DataController.Instance.Stats.GamePlayCount);
            }
            DataController.Instance.SaveStats();
            DataController.Instance.SaveData();
        }}
    }

    /// <summary>
    /// Ignored while already reversed. The player waits at once, and time eases to 0 over 0.2 s.
    /// The tween runs on unscaled time, otherwise it would stall as it slows time. Gravity is
    /// flipped only when the tween completes.
    /// </summary>
    public void ReverseGravity(){
        if (!isReversed)
        {
            isReversed = true;

            // Gravity is read now, at call time, and both axes are negated, e.g. (0, -9.81)
            // becomes (0, 9.81).
            float gy = -Physics2D.gravity.y;
            float gx = -Physics2D.gravity.x;
            DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 0, 0.2f)
                .SetEase(Ease.InQuad)
                .SetUpdate(true)
                .OnComplete(()=>{
                Physics2D.gravity = new Vector2(gx, gy);
                eGravityWind.Play();
                UIController.Instance.ShowReverseGravity(reverseGravityDuration);
                StartCoroutine("CoDoSwitchGravity");

                PlayerController.Instance.StopMoving();

                SoundController.Instance.PlaySingle(sfxReverseWind);
                });

            PlayerController.Instance.State = PlayerState.Wait;
        }
    }

    /// <summary>
    /// Waits reversePauseTime in real time because time scale is 0 here, then releases the player,
    /// restores time and starts the countdown back.
    /// </summary>
    IEnumerator CoDoSwitchGravity()
    {
        yield return new WaitForSecondsRealtime(reversePauseTime);

        PlayerController.Instance.State = PlayerState.Active;
        Time.timeScale = DefaultTimescale;

        StartCoroutine("CoReverseGravityBack");
    }

    /// <summary>
    /// Waits on scaled time, so a pause or lucky spin stretches the 7 s. Negating again returns
    /// gravity to its direction before the reversal.
    /// </summary>
    IEnumerator CoReverseGravityBack(){
        yield return new WaitForSeconds(reverseGravityDuration);

        float gy = -Physics2D.gravity.y;
        float gx = -Physics2D.gravity.x;

        UIController.Instance.HideReverseGravity();

        Physics2D.gravity = new Vector2(gx, gy);
        eGravityWind.Stop();

        isReversed = false;
    }

    /// <summary>
    /// Freezes time and holds the player until HideLuckySpin restores DefaultTimescale and
    /// activates the player.
    /// </summary>
    public void ShowLuckySpin(){
        Time.timeScale = 0f;

        PlayerController.Instance.StopMoving();
        PlayerController.Instance.State = PlayerState.Wait;
        UIController.Instance.ShowSpinUI();
    }

    public void HideLuckySpin(){
        UIController.Instance.OnResumed();
        Time.timeScale = DefaultTimescale;

        PlayerController.Instance.State = PlayerState.Active;
    }

    /// <summary>
    /// Picks the next trap ID, spawns that pooled group at local y, may mirror it, adds an item or
    /// star, and trims the list to numTrapsLimit. Random IDs are used once the tutorial is done.
    /// Otherwise currentTrap counts up, so from -4 successive calls give -3, -2 and -1, and then a
    /// random ID.
    /// </summary>
    public void SpawnTrapGroup(float y)
    {
        if (GlobalManager.IsTutDone || currentTrap == -1)
        {
            int newID = 0;
            // Integer Random.Range excludes its upper bound, so this tier picks 0 to 16 and the
            // next picks 0 to 23. Each reroll loop only rejects the previous ID.
            if (LevelsPassed < 6)
            {
                newID = Random.Range(0, 17);
                while (newID == currentTrap)
                {
                    newID = Random.Range(0, 17);
                }
            }
            else if(LevelsPassed < 11)
            {
                newID = Random.Range(0, 24);
                while (newID == currentTrap)
                {
                    newID = Random.Range(0, 24);
                }
            }
            else if (LevelsPassed < 21)
            {
                // A roll of 0 to 20, 21 of 100 values, picks an easy ID 0 to 16; otherwise an ID
                // from 17 to 56.
                newID = Random.Range(0, 100) <= 20 ? Random.Range(0, 17) : Random.Range(17, 57);
                while (newID == currentTrap)
                {
                    newID = Random.Range(0, 100) <= 20 ? Random.Range(0, 17) : Random.Range(17, 57);
                }
            }
            else if(LevelsPassed < 31)
            {
                newID = Random.Range(0, 100) <= 10 ? Random.Range(0, 17) : Random.Range(17, 77);
                while (newID == currentTrap)
                {
                    newID = Random.Range(0, 100) <= 10 ? Random.Range(0, 17) : Random.Range(17, 77);
                }
            }
            else if (LevelsPassed < 41)
            {
                newID = Random.Range(10, 97);
                while (newID == currentTrap)
                {
                    newID = Random.Range(10, 97);
                }
            }
            else
            {
                // Integer arithmetic: at 41 levels, 50 + 110 / 5 gives 72 percent. From 55 levels
                // the value reaches 100, so every pick comes from 57 to 96.
                difficultyPercentage = 50 + 10 * (LevelsPassed - 30) / 5;

                if (Random.Range(0, 100) < difficultyPercentage)
                {
                    newID = Random.Range(57, 97);
                    while (newID == currentTrap)
                    {
                        newID = Random.Range(57, 97);
                    }
                }
                else
                {
                    newID = Random.Range(10, 57);
                    while (newID == currentTrap)
                    {
                        newID = Random.Range(10, 57);
                    }
                }
            }

            currentTrap = newID;
        }
        else
        {
            currentTrap++;
        }

        if (currentTrap == -4)
        {
            currentTrap = -3;
        }

        // Applied after the random or tutorial choice, so it overrides both.
        if (VideoTrapIndexes.Length > 0)
        {
            currentTrap = VideoTrapIndexes[currentVideoTrap];
            currentVideoTrap++;
            if (currentVideoTrap >= VideoTrapIndexes.Length)
            {
                currentVideoTrap = 0;
            }

        }

        // The pool key is the ID appended to "TrapGroup", e.g. "TrapGroup-3" for the first
        // tutorial group.
        TrapGroup newTrapGroup = ObjectPool.Spawn<TrapGroup>("TrapGroup" + currentTrap, transform);
        newTrapGroup.transform.localPosition = new Vector3(0, y);

        if (GlobalManager.IsTutDone && !listTrapsNotFlippable.Contains(currentTrap))
        {
            // Random.Range(0, 2) yields 0 or 1, giving an x scale of -1 or 1, a horizontal mirror.
            // IDs in listTrapsNotFlippable are never mirrored.
            newTrapGroup.transform.localScale = new Vector3(Random.Range(0, 2) * 2 - 1, 1, 1);
        }

        int item = 0;
        if (Random.Range(0f, 100f) < itemRate
         && GlobalManager.IsTutDone
         && VideoTrapIndexes.Length == 0)
        {
            // Code 1 spawns a reverse item and code 2 a lucky spin in TrapGroup.CoSetUp.
            item = !isReversed && Random.Range(0, 100) <= reverseRate ? 1 : 2;
        }

        newTrapGroup.SetUp(item, Random.Range(0, 100) < starRate);
        listTraps.Add(newTrapGroup);

        // With a limit of 10, spawning the 11th group recycles the oldest and drops it from the
        // front.
        if (listTraps.Count > numTrapsLimit)
        {
            listTraps[0].RecycleSelf();
            listTraps.RemoveAt(0);
        }

        // The first tutorial group moves the player to that group's revive point.
        if (currentTrap == -3)
        {
            PlayerController.Instance.transform.position = newTrapGroup.GetRevivePoint();
        }

        lastTrapGroupReachY = newTrapGroup.GetY();
    }

    /// <summary>
    /// Same cap as trap groups: past numBgBlocksLimit, the oldest block is recycled.
    /// </summary>
    public void SpawnBgBlock(Vector3 pos){
        BgBlock newBgBlock = ObjectPool.Spawn<BgBlock>("BgBlock", transform);
        newBgBlock.SetUp(pos);
        listBgBlocks.Add(newBgBlock);

        if (listBgBlocks.Count > numBgBlocksLimit)
        {
            listBgBlocks[0].Recycle();
            listBgBlocks.RemoveAt(0);
        }
    }

    /// <summary>
    /// Each call counts as one level passed. Points are swishCount + 1, doubled on a perfect tap,
    /// e.g. 2 swishes with a perfect tap add 6.
    /// </summary>
    public void GainScore(int swishCount, bool isPerfectTap){
        LevelsPassed++;
        Score += (swishCount + 1) * (isPerfectTap ? 2 : 1);

        bool isNewHighScore = false;
        // Fires at most once per round, and only when a previous best above 0 exists.
        if (!isNewHiScore && Score > DataController.Instance.Data.BestScore && DataController.Instance.Data.BestScore > 0)
        {
            isNewHiScore = true;
            eHighScore.Play();
            isNewHighScore = true;

            SoundController.Instance.PlaySingle(sfxHighScore);       
        }

        UIController.Instance.ShowScore(Score, swishCount, isPerfectTap, isNewHighScore);

        // The tutorial counts as finished after 3 levels, and this is also stored in PlayerPrefs
        // under "TutDone".
        if (LevelsPassed >= 3 && !GlobalManager.IsTutDone)
        {
            GlobalManager.IsTutDone = true;

            PlayerPrefs.SetInt("TutDone", 1);
        }
    }

    public void PauseGame(){
        // Only pauses an active player, so a background event during a wait or death does nothing.
        if (!isPaused && PlayerController.Instance.State == PlayerState.Active)
        {
            isPaused = true;
            UIController.Instance.ShowPauseUI();
            PlayerController.Instance.Pause();
            Time.timeScale = 0f;

            GlobalManager.Instance.ShowInterstitial();
        }
    }

    public void ResumeGame(){
        if (isPaused)
        {
            isPaused = false;
            UIController.Instance.HidePauseUI();
            Time.timeScale = DefaultTimescale;

            PlayerController.Instance.Resume();
        }
    }

    /// <summary>
    /// The revive runs only if the rewarded-video call invokes the event.
    /// </summary>
    public void WatchVideoRevive(){
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(()=>{
            OnRevive();
            UIController.Instance.OnReviveButton();
        });

        GlobalManager.Instance.ShowRewardedVideo(unityEvent);
    }

    /// <summary>
    /// Each revive also counts toward ball 15, which unlocks at 20 revives; this is skipped once
    /// the ball is owned.
    /// </summary>
    public void OnRevive(){
        PlayerController.Instance.RevivedTimes++;
        PlayerController.Instance.transform.position = revivePos;
        PlayerController.Instance.SetActive();
        UIController.Instance.ShowReviveWait();

        //Ball 15 - 20 Revives
        if (!DataController.Instance.Data.BallIDs.Contains(15))
        {
            DataController.Instance.Stats.ContinueCount++;
            if (DataController.Instance.Stats.ContinueCount >= 20)
            {
                DataController.Instance.Data.BallIDs.Add(15);
                AssetController.Instance.UnlockBall(15);
                listUnlockedBalls.Add(15);
            }
            else
            {
                AssetController.Instance.UpdateBallUC(15, DataController.Instance.Stats.ContinueCount);
            }
            DataController.Instance.SaveStats();
            DataController.Instance.SaveData();
        }
    }

    public void WatchVideoPlusStar(){
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(OnRewardStar);

        GlobalManager.Instance.ShowRewardedVideo(unityEvent);
    }

    public void OnRewardStar(){
        DataController.Instance.Data.Star += starReward;
        DataController.Instance.SaveData();

        UIController.Instance.ShowStarsGain(starReward);
    }

    /// <summary>
    /// Restarts the 0.5 s timer, so deaths within it collapse into one, and the last revivePos
    /// wins.
    /// </summary>
    public void PendDeath(Vector2 revivePos){
        StopCoroutine("CoPendDeath");
        this.revivePos = revivePos;

        StartCoroutine("CoPendDeath");
    }

    IEnumerator CoPendDeath(){
        yield return new WaitForSeconds(0.5f);

        // In the tutorial the player is revived automatically. Otherwise the revival choice is
        // shown with EndGame passed as its callback.
        if (GlobalManager.IsTutDone)
        {
            UIController.Instance.ShowRevivalOption(EndGame, PlayerController.Instance.RevivedTimes);
        }
        else
        {
            OnRevive();
        }
    }

    /// <summary>
    /// Stops a pending death so the revival prompt cannot appear after the game has ended.
    /// </summary>
    public void EndGame(){
        StopCoroutine("CoPendDeath");

        FailedTimes++;
        // The failure count is cleared at 10 only while the rate prompt has been cancelled fewer
        // than 5 times and no rating exists; it is then persisted under "FailedTimes".
        if (FailedTimes >= 10 && DataController.Instance.RateCancel < 5 && !DataController.Instance.IsRated)
        {
            FailedTimes = 0;
        }
        PlayerPrefs.SetInt("FailedTimes", FailedTimes);

        // Ball 25 progress is updated only when this round beats the stored best.
        if (DataController.Instance.Data.BestScore < Score)
        {
            DataController.Instance.Data.BestScore = Score;

            //Ball 25 - 100 scores
            if (!DataController.Instance.Data.BallIDs.Contains(25))
            {
                if (Score >= 100)
                {
                    DataController.Instance.Data.BallIDs.Add(25);
                    AssetController.Instance.UnlockBall(25);
                    listUnlockedBalls.Add(25);
                }
                else
                {
                    AssetController.Instance.UpdateBallUC(25, Score);
                }
            }
        }

        // Every round's score adds to the lifetime total, which unlocks ball 12 at 5000.
        DataController.Instance.Stats.TotalScore += Score;
        //Ball 12 - Total score 5000
        if (!DataController.Instance.Data.BallIDs.Contains(12))
        {
            if (DataController.Instance.Stats.TotalScore >= 5000)
            {
                DataController.Instance.Data.BallIDs.Add(12);
                AssetController.Instance.UnlockBall(12);
                listUnlockedBalls.Add(12);
            }
            else
            {
                AssetController.Instance.UpdateBallUC(12, DataController.Instance.Stats.TotalScore);
            }
        }
        DataController.Instance.SaveStats();

        DataController.Instance.SaveData();
        UIController.Instance.ShowGameOverUI();

        // Shows the balls gathered this round by StartGame, OnRevive, EndGame or
        // UpdateListUnlockedBalls.
        if (listUnlockedBalls.Count > 0)
        {
            UIController.Instance.ShowUnlockUI(listUnlockedBalls);
        }

        GlobalManager.Instance.ShowInterstitial();
    }

    /// <summary>
    /// isStageReady goes false first so Update cannot spawn while objects are recycled. The lists
    /// are cleared later in RebuildStage, which runs in the player's reset callback followed by
    /// StartGame.
    /// </summary>
    public void RestartGame(){
        isStageReady = false;
        for (int i = 0; i < listBaskets.Count; i++)
        {
            listBaskets[i].Recycle();
        }
        for (int i = 0; i < listBgBlocks.Count; i++)
        {
            listBgBlocks[i].Recycle();
        }
        for (int i = 0; i < listBlocks.Count; i++)
        {
            listBlocks[i].Recycle();
        }

        for (int i = 0; i < listTraps.Count; i++)
        {
            listTraps[i].RecycleSelf();
        }

        PlayerController.Instance.SelfReset(()=>{
            RebuildStage();

            StartGame();
        });
    }

    /// <summary>
    /// Same teardown as RestartGame, but after rebuilding it waits for a later StartGame call.
    /// </summary>
    public void ResetStage(){
        isStageReady = false;
        for (int i = 0; i < listBaskets.Count; i++)
        {
            listBaskets[i].Recycle();
        }
        for (int i = 0; i < listBgBlocks.Count; i++)
        {
            listBgBlocks[i].Recycle();
        }
        for (int i = 0; i < listBlocks.Count; i++)
        {
            listBlocks[i].Recycle();
        }

        for (int i = 0; i < listTraps.Count; i++)
        {
            listTraps[i].RecycleSelf();
        }

        PlayerController.Instance.SelfReset(()=>{
            RebuildStage();
        });
    }

    public void RebuildStage()
    {
        listBaskets.Clear();
        listBgBlocks.Clear();
        listBlocks.Clear();
        listTraps.Clear();
        listUnlockedBalls.Clear();

        // A zero mark with an empty list makes the next Update spawn a fresh batch, lowered by the
        // offset applied there.
        lastTrapGroupReachY = 0f;
        lastBgBlockReachY = GlobalManager.ScreenSize.y / 2;

        LevelsPassed = 0;

        difficultyPercentage = 0;

        currentVideoTrap = 0;

        eGravityWind.Stop();
        isReversed = false;

        isNewHiScore = false;
        isPaused = false;

        Physics2D.gravity = gravity;
        // Stopping the pending flip-back keeps it from inverting the gravity restored just above.
        StopCoroutine("CoReverseGravityBack");

        UIController.Instance.HideReverseGravity();
        PlayerController.Instance.UpdateState(PlayerState.Wait);

        Time.timeScale = DefaultTimescale;
        isStageReady = true;
    }

    /// <summary>
    /// Lets other code add a ball to the list shown on the unlock screen at game over.
    /// </summary>
    public void UpdateListUnlockedBalls(int id)
    {
        listUnlockedBalls.Add(id);
    }

    void Update()
    {
        if (!isStageReady) return;

        // Spawns a batch once the camera's lower edge, its y minus half the screen height, reaches
        // the last group's lowest point.
        if (CinemachineCameraController.Instance.GetCameraPos(true).y - (GlobalManager.ScreenSize.y / 2) <= lastTrapGroupReachY)
        {
            if(listTraps.Count == 0){
                // For an empty stage the first batch starts lower by the orthographic size minus
                // 0.3, e.g. 4.7 for a size of 5.
                lastTrapGroupReachY -= (GlobalManager.Instance.StageCamera.orthographicSize - 0.3f);
            }
            for (int i = 0; i < numTrapsPerSpawn; i++)
            {
                SpawnTrapGroup(lastTrapGroupReachY);
            }
        }

        // Uses the full screen height, so background blocks are kept filled up to a whole screen
        // below the camera.
        if (CinemachineCameraController.Instance.GetCameraPos(true).y - GlobalManager.ScreenSize.y <= lastBgBlockReachY)
        {
            for (int i = 0; i < numTrapsPerSpawn; i++)
            {
                // x ranges from half the screen width to minus half of it; y gets up to 0.1 of
                // jitter.
                SpawnBgBlock(new Vector3(GlobalManager.ScreenSize.x / 2 - Random.Range(0, GlobalManager.ScreenSize.x), lastBgBlockReachY + Random.Range(0f, 0.1f)));
                lastBgBlockReachY -= bgBlockGap;
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Pauses when the app goes to the background; PauseGame itself ignores this unless the
        // player is active.
        if (pause && !isPaused)
        {
            PauseGame();
        }
    }
}

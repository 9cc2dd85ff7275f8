/*
 * Runs one round of a shooting game. A press starts the run, lowers the layout and starts two
 * coroutines: one spawns stones from the sides, the other fires bullets while the pointer stays
 * down. Bullets, stones and falling coins come from three pools and are kept in lists, so the
 * remove methods and clearScreen can recycle them. GameOver stops the coroutines and opens the
 * continue view, from which ReliveGame resumes once per run and ReStartGame resets. Offline coins
 * are computed at Start from a saved Unix timestamp, and Player holds persisted upgrade levels and
 * coins along with the stats and costs derived from them.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainPlay : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler, IEventListener
{
    /// <summary>
    /// Set in Awake so it exists before any Start runs; other scripts call back into this instance
    /// to spawn and remove objects.
    /// </summary>
    public static MainPlay Instance;
    public GameObject Ground;
    public GameObject BatteryObj;
    public GameObject stonePrefab;
    public GameObject BulletPrefab;
    public GameObject ContinueView;
    public GameObject OfflineEarnView;
    public GameObject CoinDownPrefab;
    public GameObject PropertyPanel;
    public GameObject TutorialNode;
    public GameObject BgImage;
    public Image ShakeBtnImg;
    public Image SoundBtnImg;
    public GameObject RemoveAds;
    public float BulletShotInterval = 0.5f;
    public float BulletShotSpeed = 2.0f;
    public float BulletShotPower = 1f;
    /// <summary>
    /// Allows one relive per run; ReliveGame clears it and ReStartGame sets it again.
    /// </summary>
    [HideInInspector]
    public bool CanRelive = true;

    private List<GameObject> mBulletObjOnScreen = new List<GameObject>();
    private List<GameObject> mStoneObjOnScreen = new List<GameObject>();
    private List<GameObject> mCoinObjOnScreen = new List<GameObject>();
    private Vector2 mPointDownPos;
    private Vector2 mBatteryPointDownPos;
    private GameObjectPool mBulletPool;
    private GameObjectPool mStonePool;
    private GameObjectPool mCoinPool;

    /// <summary>
    /// IsGameStart gates both coroutine loops and the first-press start; HadMoveDown blocks
    /// dragging until the lowering tween has finished.
    /// </summary>
    public bool IsGameStart;
    public bool HadMoveDown;
    private bool mIsPointDown;
    public Text CoinOfflineEarn;
    private int mOfflineEarn = 0;
    private float mPreX = 0f;
    private float mCurrentX = 0f;
    private int mOriginStoneNum = 0;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        RemoveAds.SetActive(!GamePlay.Instance.isNoAds);
        EventManager.AddListener(this, GEventType.PurchaseOk);
        IsGameStart = false;
        mBulletPool = new GameObjectPool(BulletPrefab, 30);
        mStonePool = new GameObjectPool(stonePrefab, 30);
        mCoinPool = new GameObjectPool(CoinDownPrefab, 30);
        initButtons();
        StartGame();

        long timestampLast = GetTimeStamp(true);
        // Falls back to the current time, so the first launch has zero elapsed time and no offline
        // reward.
        var last = long.Parse(PlayerPrefs.GetString(PrefsName.LastTime, "" + timestampLast));
        long dif = timestampLast - last;
        // Counts whole hours only, truncated: 2 h 59 min counts as 2.
        int hours = (int)(dif / 3600);
        Debug.Log("offline earn t:" + (timestampLast) + "  lastTime = " + last);
        Debug.Log("offline earn hours:" + hours);
        // Example: 5 hours at OfflineLevel 2 gives 5 * 30 * 1.2 = 180 coins.
        mOfflineEarn = (int) (hours *30 * (1f + 0.1f * Game.Player.OfflineLevel));
        if (mOfflineEarn > 0)
        {
            showOfflineEarn(mOfflineEarn);
        }
        else
        {
            OfflineEarnView.SetActive(false);
        }
        // The time is saved here and again in OnDestroy, so the next launch measures from
        // whichever save came later.
        setPrefOfflineTime();
    }

    private void showOfflineEarn(int coins)
    {
        OfflineEarnView.SetActive(true);
         String coinString = String.Empty;
         // Examples: 2500 shows "2.50K", 25000 shows "25.0K" and 250000 shows "250K". The format
         // rounds, so 1999 shows "2.00K".
         float kNum = coins / 1000f;
         if (coins < 1000)
         {
             coinString = "" + coins;
         }
         else if (coins >= 1000 && coins < 10000)
         {
             coinString = String.Format("{0:0.00}", kNum) + 'K';
         }
         else if (coins >= 10000 && coins < 100000)
         {
             coinString = String.Format("{0:00.0}", kNum) + 'K';
         } 
         else if (coins >= 100000 && coins < 1000000)
         {
             coinString = String.Format("{0:000}", kNum) + 'K';
         }
        CoinOfflineEarn.text = coinString;
    }

    private void onDisable()
    {
        Debug.Log("OnDisable");
    }

    private void OnDestroy()
    {
        Debug.Log("ondestoryed");
        setPrefOfflineTime();

    }

    private void setPrefOfflineTime()
    {
        long timestampLast = GetTimeStamp(true);
        PlayerPrefs.SetString(PrefsName.LastTime, "" + timestampLast);
    }

    private void initButtons()
    {
        ShakeBtnImg.sprite = Resources.Load<Sprite>(Game.Player.ShakeOn ? "icon_zhendong" : "icon_buzhendong");
        SoundBtnImg.sprite = Resources.Load<Sprite>(Game.Player.SoundOff ? "sound_close" : "sound_open");
    }

    private void refreshLevel()
    {

    }
    private void StartGame()
    {
        // Returns the screen to its pre-run state. The run itself begins on the next press in
        // OnPointerDown, because IsGameStart stays false here.
        TutorialNode.SetActive(true);
        Game.Player.Score = 0;
        PropertyPanel.SetActive(true);
        Game.PlayTimes++;
        moveUp();
        ContinueView.SetActive(false);
        Analysis.Instance.SkinUsed(Game.Skin.CurrentSkinId);
    }

    public void ReliveGame()
    {
        if (CanRelive)
        {
            // Objects from the lost run are recycled and spawning restarts. The layout is not
            // moved, since it is still lowered from the run and HadMoveDown is still true.
            clearScreen();
            ContinueView.SetActive(false);
            IsGameStart = true;
            stoneFly();
            CanRelive = false;
        }
        else
        {
            ReStartGame();
        }

    }

    public void ReStartGame()
    {
        clearScreen();
        StartGame();
        CanRelive = true;

    }

    public void GameOver()
    {
        // This guard makes repeated calls during one loss play the sound and open the view only
        // once.
        if (IsGameStart)
        {
            GamePlay.Instance.ButtonEffectSource.PlayOneShot(Game.Config.dead, 1.0f );
            IsGameStart = false;
            // Stops the spawn and fire coroutines at once, rather than waiting for their loops to
            // see IsGameStart false.
            StopAllCoroutines();
            ShowContinueView();
        }

    }
    void moveUp()
    {
        HadMoveDown = false;
        Vector3 offset = new Vector3(0, 70, 0);
        PropertyPanel.transform.localPosition = new Vector3(0, 50, 0);
        // Moves relative to the current y, unlike moveDown, which tweens to an absolute y of
        // -308.1.
        BatteryObj.transform.localPosition = BatteryObj.transform.localPosition + offset;

       
        Ground.transform.localPosition = new Vector3(0, -313.7f, 0);
        BgImage.transform.localPosition = new Vector3(0, 70, 0);
    }

    void moveDown()
    {
        PropertyPanel.transform.localPosition = new Vector3(0, -20, 0);
       

        float batteryCurX = BatteryObj.transform.localPosition.x;
      

        Ground.transform.localPosition = new Vector3(0, -383.7f, 0);
        ((RectTransform)BgImage.transform).DOAnchorPos(Vector3.zero, 0.5f);
        Sequence mySequence = DOTween.Sequence();
        // Only x is kept from the current position. Dragging stays disabled until this half-second
        // tween completes and the callback sets HadMoveDown.
        mySequence.Append(((RectTransform)BatteryObj.transform).DOAnchorPos(new Vector3(batteryCurX, -308.1f, 0), 0.5f));
        mySequence.AppendCallback(() =>
           {
               HadMoveDown = true;
           }
        );
 
    }


    public void ShowContinueView()
    {
        ContinueView.SetActive(true);
        if (CanRelive)
        {
            // With no relive left, the view appears without a countdown.
            ContinueView.GetComponent<ContinueView>().StartCountDown();
        }
    }


    void clearScreen()
    {
        // The lists are cleared only after all three loops, because clearing a list while a
        // foreach walks it would throw.
        foreach (GameObject obj in mBulletObjOnScreen)
        {
            mBulletPool.Recycle(obj);
        }
        foreach (GameObject obj in mStoneObjOnScreen)
        {
            mStonePool.Recycle(obj);
        }

        foreach (GameObject obj in mCoinObjOnScreen)
        {
            mCoinPool.Recycle(obj);
        }
        mBulletObjOnScreen.Clear();
        mStoneObjOnScreen.Clear();
        mCoinObjOnScreen.Clear();

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // These positions anchor the drag: OnDrag moves the battery by the finger's total offset
        // from here, not by each step's delta.
        mPointDownPos = eventData.position;
        mBatteryPointDownPos = BatteryObj.transform.localPosition;
        mPreX = mPointDownPos.x;
        mIsPointDown = true;
        // Only the first press of a round starts it; later presses just restart firing.
        if (!IsGameStart)
        {
            moveDown();
            IsGameStart = true;
            stoneFly();
            PropertyPanel.SetActive(false);
            TutorialNode.SetActive(false);
            Analysis.Instance.OnStartGamePlay();
            GamePlay.Instance.ButtonEffectSource.PlayOneShot(Game.Config.begin, 1.0f);
        }
        shotBullets();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Before the tween ends, the else branch keeps re-anchoring to the finger, so the battery
        // does not jump by the distance already dragged once HadMoveDown turns true.
        if (IsGameStart && HadMoveDown)
        {
            mCurrentX = eventData.position.x;
            float distance = mCurrentX - mPointDownPos.x;
            // Example: battery at 100 when pressed and finger moved 300 to the right gives 400,
            // which is then stopped at 340.
            float batteryX = mBatteryPointDownPos.x + distance;
            // Past ±340 the cannon stops at ±340.
            batteryX = batteryX > 340f ? 340f : batteryX;
            batteryX = batteryX < -340f ? -340f : batteryX;
            Vector3 batteryPos = new Vector3(batteryX,
           BatteryObj.transform.localPosition.y, 0);
            Battery battery = BatteryObj.GetComponent<Battery>();
            // The second argument is true when this drag step moved right.
            battery.move(batteryPos, mCurrentX > mPreX);
            mPreX = mCurrentX;

        }
        else
        {
            mPreX = eventData.position.x;
            mPointDownPos = eventData.position;
        }
    }

    void stoneFly()
    {
        // Reset on each start so getStoneLevelWithCrashStones counts only stones spawned in this
        // run; every new stone raises the count and so the level of later stones.
        mOriginStoneNum = 0;

        StartCoroutine(stoneFlying());

    }
    IEnumerator stoneFlying()
    {
        while (IsGameStart)
        {
            if (mStoneObjOnScreen.Count < 5)
            {
                createStone();
                mOriginStoneNum += 1;
            }          
            
            // The wait grows with the stones on screen: with 3 stones the next check comes 3.5
            // seconds later, and at 5 or more no stone is made.
            yield return new WaitForSeconds(mStoneObjOnScreen.Count + 0.5f);
        }
       
        yield return null;
    }


    public void OnPointerUp(PointerEventData eventData)
    {
       mIsPointDown = false;
       Battery battery = BatteryObj.GetComponent<Battery>();
       battery.stopMove();
    }

    void createStone()
    {
        GameObject stone = mStonePool.GetObject();
        stone.transform.SetParent(transform, false);

        // The upgrades' product picks the start level; for example, power 1.2 and speed 5 give 6.
        float injury = Game.Player.CurrentPower * Game.Player.CurrentSpeed;
        int startLevel = Game.LevelConfig.GetStoneStartLevel(injury);
        Stone stoneScript = stone.GetComponent<Stone>();
        stoneScript.setStoneLevel(Game.LevelConfig.getStoneLevelWithCrashStones(startLevel, mOriginStoneNum));

        Rigidbody2D rg = stone.GetComponent<Rigidbody2D>();
        // Static lets the entry tween move the stone without physics; the callback then switches
        // it to Dynamic and pushes it inward.
        rg.bodyType = RigidbodyType2D.Static;
        mStoneObjOnScreen.Add(stone);
        // Integer Random.Range excludes the upper bound, so the roll is 1 or 2 and each side is
        // equally likely.
        int leftOrRight = UnityEngine.Random.Range(1, 3) == 1 ? 1 : -1;
        // The stone starts at x ±380, beyond the ±340 the battery can reach, and slides to ±180 in
        // 1.5 s.
        stone.transform.localPosition = new Vector3(380 * leftOrRight, 450, 0);
        Sequence stoneMoveSequence = DOTween.Sequence();
        Tweener stoneMoveTween = ((RectTransform)stone.transform).DOAnchorPos(new Vector3(180 * leftOrRight, 450, 0), 1.5f);
        stoneMoveSequence.Append(stoneMoveTween);
        stoneMoveSequence.AppendCallback(() => {
            rg.bodyType = RigidbodyType2D.Dynamic;
            Vector2 dire = (leftOrRight == 1) ? Vector2.left : Vector2.right;
            rg.AddForce(1000 * dire);

        });

      
        stoneMoveSequence.Play();
    }

    public void DivideStone(int num, int volume, int divideLevel, Vector3 pos,Vector2 direct )
    {
        GameObject stone = mStonePool.GetObject();
        stone.transform.SetParent(transform, false);
        stone.transform.localPosition = pos;
        mStoneObjOnScreen.Add(stone);
        Stone stoneScript = stone.GetComponent<Stone>();
        // Split pieces take their values directly instead of looking them up in the level tables.
        stoneScript.setStoneProperty(num, volume, divideLevel);

        Rigidbody2D rg = stone.GetComponent<Rigidbody2D>();
        rg.bodyType = RigidbodyType2D.Dynamic;
        rg.AddForce(1000 * direct);
    }

    public void createOneCoinDown(Vector3 pos) {
        GameObject coin = mCoinPool.GetObject();
        coin.transform.SetParent(transform, false);
        coin.transform.localPosition = pos;
        mCoinObjOnScreen.Add(coin);
        CoinDown coinDown = coin.GetComponent<CoinDown>();
        // The coin value is CurrentCoin floored, so CoinLevel 5 (1.5) still gives 1 coin per drop.
        coinDown.setCoinNum((int)Math.Floor(Game.Player.CurrentCoin));

    }

    void shotBullets()
    {
        // Both calls use the string form because Unity's StopCoroutine by name only stops
        // coroutines started by name. Each press restarts the loop.
        StopCoroutine("bulletFlying");
        StartCoroutine("bulletFlying");
    }

    IEnumerator bulletFlying()
    {
        // Speed is read once per press, so upgrades take effect from the next press.
        BulletShotSpeed =  Game.Player.CurrentSpeed;

        Debug.Log("shotBullet,BulletShotInterval = "  + BulletShotSpeed + "-" + 1/BulletShotSpeed);
        while (mIsPointDown && IsGameStart)
        {
            if (BulletShotSpeed < 20f)
            {
                // Below 20, one bullet every 1/speed seconds; for example, 5 per second at speed
                // 5.
                shotBullet();
                yield return new WaitForSeconds(1 / BulletShotSpeed);
            }
            else if(BulletShotSpeed  < 40f)
            {
                shotBullet();
                yield return new WaitForSeconds(0.05f);
                // A burst is one single shot, then floor(speed - 20) double shots 0.05 s apart;
                // speed 25.5 gives 1 single then 5 doubles. Each higher band repeats this with one
                // more bullet per shot. The inner checks let a release or a loss end a burst
                // early.
                for (int count = (int)Math.Floor(BulletShotSpeed - 20); count > 0 && mIsPointDown && IsGameStart; count--)
                {
                    shotBullet(2);
                    yield return new WaitForSeconds(0.05f);
                }
            }
            else if (BulletShotSpeed < 60f)
            {
                shotBullet(2);
                yield return new WaitForSeconds(0.05f);
                for (int count = (int)Math.Floor(BulletShotSpeed - 40); count > 0 && mIsPointDown && IsGameStart; count--)
                {
                    shotBullet(3);
                    yield return new WaitForSeconds(0.05f);
                }
            }
            else if (BulletShotSpeed < 80f)
            {
                shotBullet(3);
                yield return new WaitForSeconds(0.05f);
                for (int count = (int)Math.Floor(BulletShotSpeed - 60); count > 0 && mIsPointDown && IsGameStart; count--)
                {
                    shotBullet(4);
                    yield return new WaitForSeconds(0.05f);
                }
            }
            else if (BulletShotSpeed < 100f)
            {
                shotBullet(4);
                yield return new WaitForSeconds(0.05f);
                for (int count = (int)Math.Floor(BulletShotSpeed - 80); count > 0 && mIsPointDown && IsGameStart; count--)
                {
                    shotBullet(5);
                    yield return new WaitForSeconds(0.05f);
                }
            } else
            {
                shotBullet(5);
                // Fires five bullets per shot, 20 plus the excess over 100 times a second; for
                // example, speed 110 fires every 1/30 s.
                yield return new WaitForSeconds(1 / (20f + (BulletShotSpeed - 100)));
            }
        }
        Debug.Log("mIsPointDown = " + mIsPointDown + "  mIsGameStart = " + IsGameStart);
        yield return null;
    }
   public void shotBullet(int num = 1)
    {
       for (int i = 0; i < num; i++)
        {
            GameObject bullet = mBulletPool.GetObject();
            int batteryIndex = BatteryObj.transform.GetSiblingIndex();
            // Reparented first, since SetParent puts the bullet last; then set under the cannon.
            bullet.transform.SetParent(transform, false);
            bullet.transform.SetSiblingIndex(batteryIndex - 1);

            mBulletObjOnScreen.Add(bullet);
            if (num == 1)
            {
                bullet.transform.localPosition = BatteryObj.transform.localPosition;
            }
            else if (num == 2)
            {
                // The spread is centred on the battery: two bullets at -8 and +8, three at -15, 0
                // and 15, four from -21 to 21 in steps of 14, and five from -28 to 28 in steps of
                // 14.
                bullet.transform.localPosition = BatteryObj.transform.localPosition + new Vector3(-8 + i*16, 0, 0);
            }
            else if (num == 3)
            {
                bullet.transform.localPosition = BatteryObj.transform.localPosition + new Vector3(-15 + i * 15, 0, 0);
            }
            else if (num == 4)
            {
                bullet.transform.localPosition = BatteryObj.transform.localPosition + new Vector3(-21 + i * 14, 0, 0);
            }
            else if (num == 5)
            {
                bullet.transform.localPosition = BatteryObj.transform.localPosition + new Vector3(-28 + i * 14, 0, 0);
            }

            Bullet script = bullet.GetComponent<Bullet>();
            script.Shot();
        }
    }

    public void removeBulletObj(GameObject obj)
    {
        foreach (GameObject gameObj in mBulletObjOnScreen)
        {
            if (gameObj == obj)
            {
                // Breaking right after Remove matters, because continuing a foreach over a
                // modified List throws.
                mBulletObjOnScreen.Remove(gameObj);
                mBulletPool.Recycle(gameObj);
                break;
            }
        }      
    }

    public void removeStoneObj(GameObject obj)
    {
        foreach (GameObject gameObj in mStoneObjOnScreen)
        {
            if (gameObj == obj)
            {
                mStoneObjOnScreen.Remove(gameObj);
                mStonePool.Recycle(gameObj);
                break;
            }
        }
    }

    public void removeCoinObj(GameObject obj)
    {
        foreach (GameObject gameObj in mCoinObjOnScreen)
        {
            if (gameObj == obj)
            {
                mCoinObjOnScreen.Remove(gameObj);
                mCoinPool.Recycle(gameObj);
                break;
            }
        }
    }

    public void onSettingClicked() { 
       if (Game.Player.ShakeOn)
        {
            Game.Player.ShakeOn = false;
            ShakeBtnImg.sprite =  Resources.Load<Sprite>("icon_buzhendong");
            PlayerPrefs.SetInt(PrefsName.ShakeOn, 0);
        } else
        {
            Game.Player.ShakeOn = true;
            ShakeBtnImg.sprite = Resources.Load<Sprite>("icon_zhendong");
            PlayerPrefs.SetInt(PrefsName.ShakeOn, 1);
        }
   
    }

    public void onSkinChangeClicked() {
        GameObject skinViewPrep = Resources.Load("prefab/SkinView", typeof(GameObject)) as GameObject;
        GameObject skinViewObj = Instantiate(skinViewPrep);
        skinViewObj.transform.SetParent(transform, false);
        Analysis.Instance.OnClickSkinChangeButton();
    }

    public void onRemoveAdsClicked() {
        IAP.Instance.Purchase("remove_ads");
        Analysis.Instance.OnClickNoAdsButton();
    }


    public bool OnEvent(GEventType eventType, EventData eventData) {
        // && short-circuits, so the cast is only done for PurchaseOk events.
        if (eventType == GEventType.PurchaseOk && ((RechargeEventData)eventData).identifier == "remove_ads")
        {
            PlayerPrefs.SetInt(PrefsName.NoAds, 1);
            GamePlay.Instance.isNoAds = true;
            RemoveAds.SetActive(false);
            Ads.Instance.HideBanner();
        }
        // Returns true whatever the event.
        return true;
    }

    public void onAudioClicked(Image img){
        // Only a volume of exactly 0 or 1 toggles; any other volume is left as it is.
        if (AudioListener.volume == 0)
        {

            AudioListener.volume = 1;
            PlayerPrefs.SetInt(PrefsName.SoundOff, 0);
            img.sprite = Resources.Load<Sprite>(
                "sound_open");
            GamePlay.Instance.ButtonEffectSource.PlayOneShot(Game.Config.ButtonClickSound, 1.0f);
        }
        else if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt(PrefsName.SoundOff, 1);
            img.sprite = Resources.Load<Sprite>(
               "sound_close");
        }
    }

    public void onWatchVideoClicked() {

        if (GamePlay.Instance.isNoAds)
        {
            // Uses the same 0.2 s delay as the rewarded path.
            Invoke("onCollectClicked", 0.2f);
        } else {
            Ads.Instance.ShowRewardedVideo((isReqSucc, isRewarded) =>
            {
                Debug.Log($"[double collect clicked] isReqSucc: {isReqSucc}  ,  isRewarded: {isRewarded}");

                StartCoroutine(OnShowRewardedVideo(isReqSucc, isRewarded));
            });
        }
         Analysis.Instance.OnClickReliveButton();
    }

    IEnumerator OnShowRewardedVideo(bool isReqSucc, bool isRewarded)
    {
        // Waits one frame before touching the view or the coins from the ad callback.
        yield return null;

        if (isReqSucc)
        {
            if (isRewarded)
            {
                Analysis.Instance.OnDoubleOfflineCollect();
                Debug.Log("OnDoubleOfflineCollect");
                // The amount is doubled before collecting. A successful request with no reward
                // collects nothing and leaves the view open, while a failed request still collects
                // the single amount.
                mOfflineEarn *= 2;
                Invoke("onCollectClicked", 0.2f);
            }
        }
        else
        {
           
            Invoke("onCollectClicked", 0.2f);
        }

        yield return null;
    }

    public void onCollectClicked()
    {
        OfflineEarnView.SetActive(false);
        // Adds whatever mOfflineEarn holds, so a doubling counts only if it ran first.
        Game.Player.AddCoin(mOfflineEarn);
    }

    public long GetTimeStamp(bool inSeconds = true)
    {
        // Unix time, in seconds by default or milliseconds when inSeconds is false.
        TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long timestamp;
        if (inSeconds)
        {
            // Convert.ToInt64 rounds to the nearest value rather than truncating.
            timestamp = Convert.ToInt64(span.TotalSeconds);
        }
        else
        {
            timestamp = Convert.ToInt64(span.TotalMilliseconds);
        }
        return timestamp;
    }
}

/// <summary>
/// Holds persisted upgrade levels and coins. Each Current value is derived from its level and
/// recomputed when that level rises.
/// </summary>
public class Player
{
    public int SpeedLevel;
    public int PowerLevel;
    public int CoinLevel;
    public int OfflineLevel;
    public int Coins;
    public int HighestCoins; 
    public int Score;
    public bool ShakeOn;
    public bool SoundOff;

    public float CurrentSpeed;
    public float CurrentPower;
    public float CurrentCoin;
    public float CurrentOffline;


    public Player()
    {
        initLevels();
        Coins = PlayerPrefs.GetInt(PrefsName.Coins, 0);
        // The best total defaults to the current coins and is raised to them if the saved best is
        // lower.
        HighestCoins = PlayerPrefs.GetInt(PrefsName.HighestCoins, Coins);
        HighestCoins = HighestCoins >= Coins ? HighestCoins : Coins;
        ShakeOn = PlayerPrefs.GetInt(PrefsName.ShakeOn ,0) == 1;
        SoundOff = PlayerPrefs.GetInt(PrefsName.SoundOff, 0) == 1;
        
    }

    private void initLevels()
    {
        SpeedLevel = PlayerPrefs.GetInt(PrefsName.SpeedLevel, 0);
        PowerLevel = PlayerPrefs.GetInt(PrefsName.PowerLevel, 0);
        CoinLevel = PlayerPrefs.GetInt(PrefsName.CoinLevel, 0);
        OfflineLevel = PlayerPrefs.GetInt(PrefsName.OfflineLevel, 0);
        updateCurrentLevels();
    }
    private void updateCurrentLevels()
    {
        // At level 0, speed is 2 shots a second and the power and coin rates are 1.0; each power,
        // coin or offline level adds 0.1.
        CurrentSpeed = SpeedLevel + 2.0f;
        CurrentPower = PowerLevel * 0.1f + 1f;
        CurrentCoin = CoinLevel * 0.1f + 1;
        CurrentOffline = OfflineLevel * 0.1f + 1f;
    }

    public int GetSpeedUpgradeCoin()
    {
        // Costs grow linearly; for example, speed level 3 costs 22 and offline level 3 costs 19.
        return SpeedLevel * 7 + 1;
    }

    public int GetPowerUpgradeCoin()
    {
        return PowerLevel * 6 + 2;
    }

    public int GetCoinUpgradeCoin()
    {
        return CoinLevel * 2 + 4;
    }


    public int GetOfflineUpgradeCoin()
    {
        return 10 + 3 * OfflineLevel;
    }
    


    public void increaseSpeedLevel()
    {
        ++SpeedLevel;
        PlayerPrefs.SetInt(PrefsName.SpeedLevel, SpeedLevel);
        // Uses the same formula as updateCurrentLevels, applied to this one stat.
        CurrentSpeed = SpeedLevel + 2.0f;
    }

    public void increasePowerLevel()
    {
        ++PowerLevel;
        PlayerPrefs.SetInt(PrefsName.PowerLevel, PowerLevel);
        CurrentPower = PowerLevel * 0.1f + 1f;
    }
    public void increaseCoinRateLevel()
    {
        ++CoinLevel;
        PlayerPrefs.SetInt(PrefsName.CoinLevel, CoinLevel);
        CurrentCoin = CoinLevel * 0.1f + 1;
    }

    public void increaseOfflineLevel()
    {
        ++OfflineLevel;
        PlayerPrefs.SetInt(PrefsName.OfflineLevel, OfflineLevel);
        CurrentOffline = OfflineLevel * 0.1f + 1f;
    }
    public void AddCoin(int coin)
    {
        // Saves on every call, and PropertyChange is sent after saving whatever the amount.
        Coins += coin;
        PlayerPrefs.SetInt(PrefsName.Coins, Coins);
        if (HighestCoins < Coins)
        {
            HighestCoins = Coins;
            PlayerPrefs.SetInt(PrefsName.HighestCoins, HighestCoins);
        }
        EventManager.SendEvent(GEventType.PropertyChange, null);
        Analysis.Instance.OnCoinChanged(coin);
    }
    
}

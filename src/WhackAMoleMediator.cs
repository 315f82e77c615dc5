/*
 * Runs a timed tap-the-mole mini game. A start panel fades out, then a ready/go countdown plays,
 * and after that each frame reads touches, spawns moles at a random interval and counts the timer
 * down until time runs out, an evil mole is hit, or misses pass the strike limit. Moles move
 * between _hiddenMoles and _activeMoles, and the show, kill and miss coroutines move them back
 * after a wait. TappedMole uses list membership to decide between a hit and a miss. StartGame must
 * run before TappedMole or OnExitGame, because it creates the lists they walk; OnExitGame turns
 * the score into a reward bucket and then resets the state.
 */
using PlayFab.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhackAMoleMediator : MiniGameMediator
{
    /// <summary>
    /// Moles that can be picked for spawning; built from MoleParent's children in StartGame and
    /// refilled as the lifetime, death and miss coroutines finish.
    /// </summary>
    private List<Mole> _hiddenMoles;
    /// <summary>
    /// Moles currently showing that score when tapped. While its kill or miss animation plays, a
    /// mole is in neither list, so it can be neither spawned nor tapped.
    /// </summary>
    private List<Mole> _activeMoles;

    private float _timeSinceLastSpawn;
    /// <summary>
    /// Current wait between spawns, rolled again right after each spawn.
    /// </summary>
    private float _spawnTime;
    /// <summary>
    /// Gates Update; only the countdown sets it true, and both end paths set it false.
    /// </summary>
    private bool _gameRunning;
    private float _gameTimeLeft;

    /// <summary>
    /// Running score: the sum of each hit mole's base value times the streak factor. It is shown
    /// live, sent to the end panel and used to pick the reward bucket.
    /// </summary>
    private int _bonusMultiplier;
    /// <summary>
    /// Misses so far; play ends when this exceeds MaxStrikes, so MaxStrikes 3 ends the game on the
    /// fourth miss.
    /// </summary>
    private int _strikeCount;

    /// <summary>
    /// Evil moles spawned this round; once it reaches MaxEvilSpawns, the evil weight leaves the
    /// spawn roll.
    /// </summary>
    private int _numEvilSpawned;

    /// <summary>
    /// Hit streak; the factor applied and shown is this plus one, kept at or below MaxMultiplier.
    /// </summary>
    private int _numConsecutiveMoleHits;

    [Inject] public WhackAMoleView WhackAMoleView { get; set; }
    [Inject] public WhackAMoleSettings WhackAMoleSettings { get; set; }
    [Inject] public ShowWindowSignal ShowWindowSignal { get; set; }
    [Inject] public OfferWhackAMoleSignal OfferWhackAMoleSignal { get; set; }
    [Inject] public StartWhackAMoleSignal StartWhackAMoleSignal { get; set; }
    [Inject] public ExitMiniGameSignal ExitMiniGameSignal { get; set; }
    [Inject] public RequestExitWhackAMoleSignal RequestExitWhackAMoleSignal { get; set; }
    [Inject] public MoleClickedSignal MoleClickedSignal { get; set; }

    public WhackAMoleStartPanelView StartPanelView { get { return WhackAMoleView.StartPanelView; } }
    public WhackAMoleEndPanelView EndPanelView { get { return WhackAMoleView.EndPanelView; } }

    /// <summary>
    /// Plays the countdown, the in-game music and the effect sounds; the start panel has its own
    /// AudioSource for menu music.
    /// </summary>
    private AudioSource _audioSource;

    public override void OnRegister()
    {
        base.OnRegister();

        _audioSource = GetComponent<AudioSource>();

        // These three listeners are removed as a set in OnRemove, so the signals stop reaching
        // this mediator once it is removed.
        StartWhackAMoleSignal.AddListener(RemovePanelAndStartGame);
        RequestExitWhackAMoleSignal.AddListener(OnExitGame);
        MoleClickedSignal.AddListener(TappedMole);
    }

    public override void OnRemove()
    {
        StartWhackAMoleSignal.RemoveListener(RemovePanelAndStartGame);
        RequestExitWhackAMoleSignal.RemoveListener(OnExitGame);
        MoleClickedSignal.RemoveListener(TappedMole);

        base.OnRemove();
    }

    private void Start()
    {
        if (WhackAMoleSettings.PlayOnstart)
        {
            ShowWindowSignal.Dispatch(gameObject.name);
        }
    }

    public override void OnEnabled()
    {
        transform.localPosition = Vector3.zero;

        // Menu music restarts on the start panel each time this object is enabled; FadeOutAudio
        // stops it when a round begins.
        StartPanelView.AudioSource.clip = WhackAMoleView.BackgroundMusic;
        StartPanelView.AudioSource.Play();

        StartPanelView.transform.localPosition = Vector3.zero;
        EndPanelView.TitleDriftAnimation.Play();
        EndPanelView.ButtonPulseAnimation.Play();

        StartPanelView.TitleDriftAnimation.Play();
        StartPanelView.ButtonPulseAnimation.Play();
    }

    public override void OnStartupFinished()
    {
        base.OnStartupFinished();

        // Legend texts show each mole type's base point value.
        StartPanelView.CommonMoleText.text = "= " + WhackAMoleSettings.CommonMultiplier;
        StartPanelView.UncommonMoleText.text = "= " + WhackAMoleSettings.UncommonMultiplier;
        StartPanelView.RareMoleText.text = "= " + WhackAMoleSettings.RareMultiplier;

        // A streak of zero displays as factor 1.
        WhackAMoleView.MultiText.text = (_numConsecutiveMoleHits + 1).ToString();
    }

    private void Update()
    {
        // Nothing runs during the countdown or after either end path.
        if (!_gameRunning)
        {
            return;
        }

        if (_gameTimeLeft > 0)
        {
            // Each touch that began this frame casts a ray; a Mole it hits goes through the same
            // TappedMole path as MoleClickedSignal.
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    RaycastHit rayHit = new RaycastHit();
                    if (Physics.Raycast(t.position, Vector3.forward, out rayHit))
                    {
                        Mole mole = rayHit.transform.GetComponent<Mole>();
                        if (mole != null)
                        {
                            TappedMole(mole);
                        }
                    }
                }
            }

            // SPAWN SUBROUTINE
            if (_timeSinceLastSpawn >= _spawnTime)
            {
                SpawnMole();
                _timeSinceLastSpawn = 0;

                // Select random values between our ranges
                float slowSpawn = Random.Range(WhackAMoleSettings.SpawnSlowestMinTime, WhackAMoleSettings.SpawnSlowestMaxTime);
                // The curve input is the fraction of time left, 1 at start and 0 at the end. For
                // example, if the curve returns that input, with slow 2s and fast 0.5s the gap
                // starts near 2s and shrinks toward 0.5s.
                float fastSpawn = Random.Range(WhackAMoleSettings.SpawnFastestMinTime, WhackAMoleSettings.SpawnFastestMaxTime);

                // Lerp between them based on the spawnTimeCurve
                _spawnTime = Mathf.Lerp(fastSpawn, slowSpawn, WhackAMoleSettings.spawnTimeCurve.Evaluate
                    (_gameTimeLeft / WhackAMoleSettings.GameDuration));
            }
            // Time is added after the check, so the frame that spawned begins the next interval
            // from zero.
            _timeSinceLastSpawn += Time.deltaTime;

            // Pulses the timer once per whole second crossed in the last six seconds: at 5.02 left
            // with a 0.05s frame, (int)5.02 is 5 and (int)4.97 is 4, so it plays.
            if (_gameTimeLeft <= 6 && (int)_gameTimeLeft != (int)(_gameTimeLeft - Time.deltaTime))
            {
                WhackAMoleView.TimerTextChangeAnimation.Play();
            }

            _gameTimeLeft -= Time.deltaTime;
            // Whole seconds, then hundredths: 12.345 gives (12.345*100)%100 = 34.5, shown as
            // "12:34".
            WhackAMoleView.TimerText.text = string.Format("{0}:{1:00}", (int)_gameTimeLeft, (int)((_gameTimeLeft * 100) % 100));
        }
        else
        {
            // EndGame clears _gameRunning, so this branch runs once per round.
            EndGame();
        }
        return;
    }

    public void StartGame()
    {
        // Each start rebuilds both lists from the scene, dropping any membership left from an
        // earlier round.
        _hiddenMoles = new List<Mole>(WhackAMoleView.MoleParent.GetComponentsInChildren<Mole>());
        _activeMoles = new List<Mole>();
        _gameTimeLeft = WhackAMoleSettings.GameDuration;
        // The first interval always comes from the slowest range, with no curve applied.
        _spawnTime = UnityEngine.Random.Range(WhackAMoleSettings.SpawnSlowestMinTime, WhackAMoleSettings.SpawnSlowestMaxTime);
        _timeSinceLastSpawn = 0;

        _bonusMultiplier = 0;
        _strikeCount = 0;
        _numEvilSpawned = 0;
        _numConsecutiveMoleHits = 0;

        WhackAMoleView.MultiText.text = (_numConsecutiveMoleHits + 1).ToString();

        // Pulses only for a duration of 5s or less, and only when the text is about to change.
        if (_gameTimeLeft <= 5 &&
            WhackAMoleView.TimerText.text != string.Format("{0}:{1:00}", (int)_gameTimeLeft, (int)((_gameTimeLeft * 100) % 100)))
        {
            WhackAMoleView.TimerTextChangeAnimation.Play();
        }

        WhackAMoleView.TimerText.text = string.Format("{0}:{1:00}", (int)_gameTimeLeft, (int)((_gameTimeLeft * 100) % 100));
        WhackAMoleView.BonusText.text = string.Format("{0}", _bonusMultiplier);
        WhackAMoleView.StrikeText.text = string.Format("{0}", _strikeCount);

        // Gameplay starts only once the countdown sets _gameRunning.
        StartCoroutine(StartGameCountdown());
    }

    private IEnumerator StartGameCountdown()
    {
        _audioSource.PlayOneShot(WhackAMoleView.ReadySound, WhackAMoleSettings.VolumeModifier);
        WhackAMoleView.ReadyImageFade.fadeTime = WhackAMoleSettings.ReadyDuration;
        StartCoroutine(WhackAMoleView.ReadyImageFade.Fade());

        yield return new WaitForSeconds(WhackAMoleSettings.ReadyDuration);

        // The start panel stops blocking raycasts once Ready has shown, before Go appears.
        WhackAMoleView.StartPanelView.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        _audioSource.PlayOneShot(WhackAMoleView.GoSound, WhackAMoleSettings.VolumeModifier);
        WhackAMoleView.GoImageFade.fadeTime = WhackAMoleSettings.GoDuration;
        StartCoroutine(WhackAMoleView.GoImageFade.Fade());

        yield return new WaitForSeconds(WhackAMoleSettings.GoDuration);
        _gameRunning = true;
        _audioSource.clip = WhackAMoleView.BackgroundMusic;
        _audioSource.Play();
    }

    public IEnumerator DelayedEndGame()
    {
        // Stops play at once, but the end panel and its sound come only after DelayAfterAlien
        // seconds; KillMole starts this for an evil hit.
        _gameRunning = false;

        _audioSource.Stop();
        WhackAMoleView.StartPanelView.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

        yield return new WaitForSeconds(WhackAMoleSettings.DelayAfterAlien);

        // goodEnding is true only when time has run out, so an evil hit with time left plays the
        // bad sound.
        SetInfoForEndGamePanel(_bonusMultiplier, _gameTimeLeft <= 0);

        WhackAMoleView.TimerText.text = string.Empty + 0;
    }

    public void EndGame()
    {
        // Same steps as DelayedEndGame without the wait; called when time runs out or strikes pass
        // MaxStrikes.
        _gameRunning = false;

        _audioSource.Stop();
        WhackAMoleView.StartPanelView.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

        SetInfoForEndGamePanel(_bonusMultiplier, _gameTimeLeft <= 0);

        WhackAMoleView.TimerText.text = string.Empty + 0;
    }

    public void OnExitGame()
    {
        // Walks both lists, so it needs StartGame to have run at least once.
        for (var i = 0; i < _hiddenMoles.Count; i++)
        {
            _hiddenMoles[i].EndGame();
        }

        for (var i = 0; i < _activeMoles.Count; i++)
        {
            _activeMoles[i].EndGame();
        }
        // The final score picks a reward bucket, and the returned index reads straight from the
        // same array.
        int winInd = MiniGameRewardBucket.GetIndOfWin(_bonusMultiplier, WhackAMoleSettings.MiniGameRewardBuckets);
        ExitMiniGameSignal.Dispatch(new MiniGameEndModel(WhackAMoleSettings.MiniGameRewardBuckets[winInd]));
        // Score, streak, strikes and their texts are reset, so the next opening shows fresh
        // values.
        _gameTimeLeft = WhackAMoleSettings.GameDuration;
        _bonusMultiplier = 0;
        _numEvilSpawned = 0;
        _numConsecutiveMoleHits = 0;
        _strikeCount = 0;

        WhackAMoleView.MultiText.text = (_numConsecutiveMoleHits + 1).ToString();
        WhackAMoleView.TimerText.text = string.Format("{0}:{1:00}", (int)_gameTimeLeft, (int)((_gameTimeLeft * 100) % 100));
        WhackAMoleView.BonusText.text = string.Format("{0}", _bonusMultiplier);
        WhackAMoleView.StrikeText.text = string.Format("{0}", _strikeCount);

        // Deactivating the object also halts Update and the coroutines still running on it.
        gameObject.SetActive(false);

        EndPanelView.AudioSource.PlayOneShot(EndPanelView.ContinueButtonSound, WhackAMoleSettings.VolumeModifier);

        // The end panel returns to its start position, hidden and non-interactive; the start panel
        // becomes visible and interactive for the next round.
        EndPanelView.transform.localPosition = EndPanelView.StartPos;
        CanvasGroup endCanvasGroup = EndPanelView.gameObject.GetOrAddComponent<CanvasGroup>();
        endCanvasGroup.blocksRaycasts = false;
        endCanvasGroup.interactable = false;
        endCanvasGroup.alpha = 0;

        CanvasGroup startCanvasGroup = StartPanelView.gameObject.GetOrAddComponent<CanvasGroup>();
        startCanvasGroup.alpha = 1;
        startCanvasGroup.interactable = true;

        MiniGamesManager.CloseMinigame();
    }

    public void TappedMole(Mole mole)
    {
        // A mole in neither list, which happens mid kill or miss animation, changes nothing but
        // the text refresh below.
        if (_activeMoles.Contains(mole))
        {
            // The streak is capped at MaxMultiplier - 1, so the factor tops out at MaxMultiplier.
            // The first hit already scores at factor 2: with CommonMultiplier 10, it adds 20.
            _numConsecutiveMoleHits = Mathf.Min(++_numConsecutiveMoleHits, (WhackAMoleSettings.MaxMultiplier - 1));
            KillMole(mole);
            WhackAMoleView.ScreenShakeAnimation.Play();
        }
        else if (_hiddenMoles.Contains(mole))
        {
            _numConsecutiveMoleHits = 0;
            MissMole(mole);
        }

        // The pulse plays only when the factor changes, so a capped hit or a miss at zero streak
        // shows no pulse.
        if (WhackAMoleView.MultiText.text != (_numConsecutiveMoleHits + 1).ToString())
        {
            WhackAMoleView.MultiTextChangeAnimation.Play();
        }

        WhackAMoleView.MultiText.text = (_numConsecutiveMoleHits + 1).ToString();
        return;
    }

    private void SpawnMole()
    {
        // With every mole busy, nothing spawns, but Update still resets the interval timer.
        if (_hiddenMoles.Count == 0)
        {
            return;
        }

        int randInd = Random.Range(0, _hiddenMoles.Count);

        float minDuration = WhackAMoleSettings.MoleDurationMinTime;
        // Show time runs from MoleDurationMinTime to MoleDurationMaxTime by the curve's value at
        // the fraction of time left.
        float maxDuration = WhackAMoleSettings.MoleDurationMaxTime;

        // Lerp between them based on the MoleDurationCurve
        float duration = Mathf.Lerp(minDuration, maxDuration, WhackAMoleSettings.MoleDurationCurve.Evaluate
            (_gameTimeLeft / WhackAMoleSettings.GameDuration));

        float typeRol = Random.value;
        Mole.MoleType type;

        // Weights are relative: Common 60, Uncommon 30, Rare 10 and Evil 5 give a total of 105.
        // Rolls under 0.571 are Common, under 0.857 Uncommon, under 0.952 Rare, and the rest Evil.
        int totalChance = WhackAMoleSettings.CommonSpawnFreq +
            WhackAMoleSettings.UncommonSpawnFreq +
            WhackAMoleSettings.RareSpawnFreq;
        if (_numEvilSpawned < WhackAMoleSettings.MaxEvilSpawns)
        {
            totalChance += WhackAMoleSettings.EvilSpawnFreq;
        }

        if (typeRol < (float)WhackAMoleSettings.CommonSpawnFreq / totalChance)
        {
            type = Mole.MoleType.Common;
        }
        else if (typeRol < (WhackAMoleSettings.CommonSpawnFreq + WhackAMoleSettings.UncommonSpawnFreq) / (float)totalChance)
        {
            type = Mole.MoleType.Uncommon;
        }
        else if (typeRol < (WhackAMoleSettings.CommonSpawnFreq +
            WhackAMoleSettings.UncommonSpawnFreq +
            WhackAMoleSettings.RareSpawnFreq) / (float)totalChance)
        {
            type = Mole.MoleType.Rare;
        }
        else
        {
            type = Mole.MoleType.Evil;
            _numEvilSpawned++;
        }

        // The lifetime coroutine moves the chosen mole from _hiddenMoles to _activeMoles.
        StartCoroutine(ManageMoleLifetime(_hiddenMoles[randInd], duration, type));

        _audioSource.PlayOneShot(WhackAMoleView.SpawnSound, WhackAMoleSettings.VolumeModifier);
    }

    private IEnumerator ManageMoleLifetime(Mole mole, float duration, Mole.MoleType type)
    {
        // Want this to be in the coroutine so we don't accidentally make a mole
        // not active if we're in the middle of showing it
        float animSpeed = WhackAMoleSettings.MoleActiveAnimationLength / duration;
        // Speed scales so the active animation spans the show time: a 1s animation over a 2s
        // duration plays at 0.5.
        mole.Show(type, animSpeed);
        _hiddenMoles.Remove(mole);
        _activeMoles.Add(mole);

        // Read once after Show; if currentID differs after the wait, this coroutine leaves the
        // mole untouched.
        int checkID = mole.currentID;
        yield return new WaitForSeconds(duration);

        // Make sure we're not in the middle of hitting the mole and that it is still active
        if (mole.currentID == checkID && _activeMoles.Contains(mole))
        {
            mole.Hide();
            _activeMoles.Remove(mole);
            _hiddenMoles.Add(mole);
        }
    }

    private void KillMole(Mole mole)
    {
        // A hit scores the base value times the streak factor. Evil adds nothing and starts
        // DelayedEndGame, but its kill animation and sound still play.
        switch (mole.currentType)
        {
            case Mole.MoleType.Common:
                _bonusMultiplier += WhackAMoleSettings.CommonMultiplier * (_numConsecutiveMoleHits + 1);
                break;

            case Mole.MoleType.Uncommon:
                _bonusMultiplier += WhackAMoleSettings.UncommonMultiplier * (_numConsecutiveMoleHits + 1);
                break;

            case Mole.MoleType.Rare:
                _bonusMultiplier += WhackAMoleSettings.RareMultiplier * (_numConsecutiveMoleHits + 1);
                break;

            case Mole.MoleType.Evil:
                StartCoroutine(DelayedEndGame());
                break;
        }

        // The pulse plays only when the score actually changed, so an evil hit shows none.
        if (WhackAMoleView.BonusText.text != string.Format("{0}", _bonusMultiplier))
        {
            WhackAMoleView.BonusTextChangeAnimation.Play();
        }

        WhackAMoleView.BonusText.text = string.Format("{0}", _bonusMultiplier);

        StartCoroutine(ManageMoleDeath(mole));
        _audioSource.PlayOneShot(WhackAMoleView.KillSound, WhackAMoleSettings.VolumeModifier);
    }

    private IEnumerator ManageMoleDeath(Mole mole)
    {
        mole.Kill();
        _activeMoles.Remove(mole);

        // The wait is the Animator's Speed times MoleDeathAnimLength; for example, speed 0.5 and
        // length 1 wait 0.5s before the mole can spawn again.
        float duration = mole.GetComponent<Animator>().GetFloat("Speed") * WhackAMoleSettings.MoleDeathAnimLength;

        yield return new WaitForSeconds(duration);
        _hiddenMoles.Add(mole);
    }

    private void MissMole(Mole mole)
    {
        // The strike counts before the check, so the ending tap shows the new count but skips the
        // miss animation and sound.
        if (++_strikeCount > WhackAMoleSettings.MaxStrikes)
        {
            WhackAMoleView.StrikeText.text = string.Format("{0}", _strikeCount);
            WhackAMoleView.StrikeTextChangeAnimation.Play();

            EndGame();

            return;
        }

        WhackAMoleView.StrikeText.text = string.Format("{0}", _strikeCount);
        WhackAMoleView.StrikeTextChangeAnimation.Play();

        StartCoroutine(ManageMoleMiss(mole));
        _audioSource.PlayOneShot(WhackAMoleView.MissSound, WhackAMoleSettings.VolumeModifier);
    }

    private IEnumerator ManageMoleMiss(Mole mole)
    {
        // The mole leaves _hiddenMoles for MoleMissAnimLength, so it cannot spawn or register
        // another miss meanwhile.
        mole.Miss();
        _hiddenMoles.Remove(mole);
        float duration = WhackAMoleSettings.MoleMissAnimLength;

        yield return new WaitForSeconds(duration);
        _hiddenMoles.Add(mole);
    }

    public void RemovePanelAndStartGame()
    {
        StartCoroutine(RemovePanelAndStartGameHelper());
    }

    private IEnumerator RemovePanelAndStartGameHelper()
    {
        _audioSource.PlayOneShot(StartPanelView.StartButtonSound, WhackAMoleSettings.VolumeModifier);

        float t = 0.0f;
        var startPanelCanvas = StartPanelView.gameObject.GetOrAddComponent<CanvasGroup>();
        // The panel stops taking input at once, while its alpha only falls linearly from 1 toward
        // 0 over MoveTimeStart.
        startPanelCanvas.interactable = false;

        while (t < WhackAMoleSettings.MoveTimeStart)
        {
            startPanelCanvas.alpha = 1 - t / WhackAMoleSettings.MoveTimeStart;
            t += Time.deltaTime;
            yield return 0;
        }

        // The music fade runs alongside the PostMovementDelayStart wait, and StartGame follows
        // that wait.
        StartCoroutine(FadeOutAudio());
        yield return new WaitForSeconds(WhackAMoleSettings.PostMovementDelayStart);

        StartGame();
    }

    private IEnumerator FadeOutAudio()
    {
        float t = 0.0f;

        while (t < WhackAMoleSettings.MusicFadeTimeStart)
        {
            // t advances before the lerp, so the first frame already lowers the volume. Volume is
            // restored to 1 after Stop, so the next OnEnabled plays at full level.
            t += Time.deltaTime;
            StartPanelView.AudioSource.volume = Mathf.Lerp(1.0f, 0.0f, t / (WhackAMoleSettings.MusicFadeTimeStart));
            yield return 0;
        }

        StartPanelView.AudioSource.Stop();
        StartPanelView.AudioSource.volume = 1.0f;
    }

    public void SetInfoForEndGamePanel(int finalScore, bool goodEnding)
    {
        EndPanelView.FinalScoreText.text = string.Format("{0}", finalScore);
        // The end panel gets the final score together with the same reward buckets OnExitGame
        // uses.
        EndPanelView.MiniGameRewardsView.GenerateContents(finalScore, WhackAMoleSettings.MiniGameRewardBuckets, false);

        _audioSource.PlayOneShot(goodEnding ? EndPanelView.EndGameGoodSound : EndPanelView.EndGameBadSound, WhackAMoleSettings.VolumeModifier);

        StartCoroutine(TransitionEndPanelToCenter());
    }

    private IEnumerator TransitionEndPanelToCenter()
    {
        float t = 0.0f;
        var endCanvasGroup = EndPanelView.gameObject.GetOrAddComponent<CanvasGroup>();

        // Only alpha changes here, rising from 0 toward 1 over MoveTimeEnd.
        while (t < WhackAMoleSettings.MoveTimeEnd)
        {
            t += Time.deltaTime;
            endCanvasGroup.alpha = t / WhackAMoleSettings.MoveTimeEnd;
            yield return 0;
        }

        // The end panel takes input only after the fade finishes.
        endCanvasGroup.blocksRaycasts = true;
        endCanvasGroup.interactable = true;
    }
}

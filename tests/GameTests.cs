/*
 * Plays the example game through typed commands and checks its menu, friend states, pokes and
 * cooldown, game-over sequence and highscore. Through EngineTest, each test starts with nothing
 * loaded, seed 7 and an empty highscore file. Time moves through the wait, click, press and key
 * commands or Host.Frame. At turns a friend's ground position into the screen point of a poke, and
 * FriendsIn picks friends by their current FriendState. The assertions read the scripts' internal
 * fields directly.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : EngineTest
{
    // The game's camera looks straight down: (x, 0, z) is at screen point (400 + 60x, 300 + 60z).
    static string At(Transform transform)
    {
        // Invariant formatting keeps a '.' decimal separator under any culture. For example, a
        // friend at (1, 0, -2) gives "460 180".
        return FormattableString.Invariant($"{400 + 60 * transform.position.x} {300 + 60 * transform.position.z}");
    }

    static Friend[] FriendsIn(FriendState state)
    {
        // Filters every Friend by its state machine's current state. Callers take First, which
        // throws if no friend is in that state.
        return Object.FindObjectsOfType<Friend>().Where(f => f.m_stateMachine.IsCurrentState(state)).ToArray();
    }

    [Fact]
    public void MenuShowsTheHighscorePlaysAndQuits()
    {
        PlayerPrefs.SetInt("Highscore", 42);
        Run("scene Menu", "screen");
        // The screen command logs the visible texts, so the 42 stored above must appear in the
        // menu's highscore label.
        Assert.Contains(": Highscore: 42s", m_log.ToString());

        // 400 300 is expected to hit the menu control that loads Game, and 400 220 the one that
        // asks to quit.
        Run("click 400 300");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);

        Run("scene Menu", "click 400 220");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void FriendsTalkWaitAloneAndGiveUpInTheirColoursAndShirts()
    {
        // With seed 7, one second in, at least one friend is in each of the three states.
        // Otherwise First throws.
        Run("scene Game", "wait 1");
        Friend talking = FriendsIn(FriendState.Talking).First();
        Friend isolated = FriendsIn(FriendState.Isolated).First();
        Friend smombie = FriendsIn(FriendState.Smombie).First();

        Assert.NotEmpty(talking.m_nearbyFriends);
        Assert.Equal(talking.m_colorTalking, talking.m_renderers[0].material.color);
        Assert.True(talking.m_speechParticles.activeSelf);
        Assert.Empty(isolated.m_nearbyFriends);
        Assert.Equal(isolated.m_colorIsolated, isolated.m_renderers[0].material.color);
        Assert.True(isolated.m_questionParticles.activeSelf);
        Assert.Equal(smombie.m_colorSmombie, smombie.m_renderers[0].material.color);
        Assert.False(smombie.m_model.gameObject.activeSelf);
        Assert.True(smombie.m_modelSmombie.gameObject.activeSelf);

        Color[] palette = Find<ColorRandomizer>("ShirtColors").palette.colors;
        Assert.All(Object.FindObjectsOfType<Friend>(), f => Assert.Contains(f.m_shirtSmombie.material.color, palette));
        Assert.All(Object.FindObjectsOfType<Friend>(), f => Assert.Equal(f.m_shirt.material.color, f.m_shirtSmombie.material.color));

        // One more second is enough for that isolated friend to give up.
        Run("wait 1");
        Assert.True(isolated.m_stateMachine.IsCurrentState(FriendState.Smombie));

        // Poked while alone, it talks for a frame and waits again, and can be turned then.
        Run("click " + At(isolated.transform), "wait 0.1");
        Assert.True(isolated.m_stateMachine.IsCurrentState(FriendState.Isolated));
        isolated.BecomeSmombie();
        Assert.True(isolated.m_stateMachine.IsCurrentState(FriendState.Smombie));

        // Moved away from the others, a friend finds no one near.
        talking.transform.position = new Vector3(0, 0, 20);
        // The nearby list changes only when this method runs, not when the transform moves.
        talking.RefreshNearbyFriends();
        Assert.Empty(talking.m_nearbyFriends);
    }

    [Fact]
    public void APokeWakesASmombieAndTheCooldownRefusesTheNext()
    {
        Run("scene Game", "wait 0.5");
        Friend friend = FriendsIn(FriendState.Smombie).First();
        PlayerInput playerInput = Find<PlayerInput>("PlayerInput");
        AudioSource audio = friend.GetComponent<AudioSource>();

        // A press on a smombie wakes it into Talking and makes it invincible. It also plays one of
        // its randomizer's clips at a pitch from 0.7 to 1.4 and starts the poke particles at its
        // x.
        Run("press " + At(friend.transform));
        Assert.True(friend.m_stateMachine.IsCurrentState(FriendState.Talking));
        Assert.True(friend.m_invincible);
        Assert.Contains(audio.lastPlayedClip, friend.m_soundRandomizer.objects.Select(o => o.obj));
        Assert.InRange(audio.pitch, 0.7f, 1.4f);
        Assert.True(playerInput.m_particleSystem.isPlaying);
        Assert.Equal(friend.transform.position.x, playerInput.m_particlesTransform.position.x, 3);

        // After release the model is lifted, and the bar is partly drained while still allowing a
        // poke.
        Run("release " + At(friend.transform), "wait 0.1");
        Assert.True(friend.m_model.localPosition.y > 0 || friend.m_modelSmombie.localPosition.y > 0);
        Assert.InRange(playerInput.m_barLeft.fillAmount, 0.01f, 0.99f);
        Assert.Equal("Poke People!", playerInput.m_canPokeTextText.text);

        // A poke adds half the cooldown, and one is allowed only under that half.
        Run("click " + At(friend.transform));
        Assert.Equal("Cooldown!", playerInput.m_canPokeTextText.text);
        Run("click " + At(friend.transform));
        Assert.True(playerInput.m_cantPokeEffect.m_image.color.a > 0.9f);

        // Two seconds later the refusal effect has faded, the bar is full and the model is back at
        // height 0.
        Run("wait 2");
        Assert.Equal(0, playerInput.m_cantPokeEffect.m_image.color.a);
        Assert.Equal(1, playerInput.m_barLeft.fillAmount);
        Assert.Equal(0, friend.m_model.localPosition.y);
    }

    [Fact]
    public void LeftAloneTheSmombiesSpreadUntilTheGameEnds()
    {
        Run("scene Game");
        PlayerInput playerInput = Find<PlayerInput>("PlayerInput");
        Camera camera = Find<Camera>("Main Camera");
        float cameraSize = camera.orthographicSize;
        // Runs at most 3600 frames, a minute at 60 frames per second, and stops on the first frame
        // with the game-over panel shown.
        for (int frame = 0; frame < 60 * 60 && !playerInput.m_gameOverPanel.activeSelf; frame++)
            Host.Frame();

        // At most two friends are left unturned, and the maker's interval has shrunk below 2 s.
        // The shown time is the level time rounded to whole seconds, and it becomes the highscore.
        Assert.True(Object.FindObjectsOfType<Friend>().Count(f => !f.m_stateMachine.IsCurrentState(FriendState.Smombie)) <= 2);
        Assert.True(Find<SmombieMaker>("SmombieMaker").m_smombieMakingInterval < 2f);
        int time = Mathf.RoundToInt(Time.timeSinceLevelLoad);
        Assert.Equal("Time: " + time + "s", playerInput.m_highScoreText.text);
        Assert.Equal(time, HighScore.GetHighScore());
        Assert.False(playerInput.m_canPokeText.activeSelf);

        // The buttons appear between 1.9 and 2.1 s after the end, by which time the camera has
        // zoomed out.
        Run("wait 1.9");
        Assert.False(playerInput.m_gameOverButtons.activeSelf);
        Run("wait 0.2");
        Assert.True(playerInput.m_gameOverButtons.activeSelf);
        Assert.True(camera.orthographicSize > cameraSize);

        // 480 240 is expected to hit the button back to scene 0, which shows the new highscore.
        // Escape in a game also returns there.
        Run("click 480 240", "screen");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains(": Highscore: " + time + "s", m_log.ToString());

        Run("scene Game", "key Escape");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    // With seed 5 the last friend is turned with a second pick drawn.
    [Theory]
    [InlineData(0, 7)]
    [InlineData(1, 5)]
    public void TheGameEndsWhenTheLastFriendsAreTurned(int left, int seed)
    {
        UnityEngine.Random.InitState(seed);
        Run("scene Game");
        Friend[] friends = Object.FindObjectsOfType<Friend>();
        // The friends after the first left ones are turned at once. The others are forced into
        // Isolated with no neighbours and a give-up time of 100, far beyond the 2.1 s waited.
        foreach (Friend friend in friends.Skip(left))
            friend.BecomeSmombie();
        foreach (Friend friend in friends.Take(left))
        {
            friend.m_isolatedGiveUpTime = 100;
            friend.m_nearbyFriends.Clear();
            friend.m_stateMachine.SetState(FriendState.Isolated);
        }

        Run("wait 2.1");
        Assert.True(Find<PlayerInput>("PlayerInput").m_gameOverPanel.activeSelf);
    }

    [Fact]
    public void FPSDisplayLabelsTheFramesOfEachSecond()
    {
        Run("scene Menu", "wait 2.1");
        // 2.1 s covers two whole seconds, so a label for a full second of 60 frames has been
        // drawn.
        Assert.Contains("FPS: 60", Host.Labels);
    }

    [Fact]
    public void TheGameOverPanelGrowsAlongItsCurve()
    {
        Run("scene Game");
        PlayerInput playerInput = Find<PlayerInput>("PlayerInput");
        // OnGameOver is called directly, so no play-through is needed. At 0.25 s the panel's scale
        // is between 0.4 and 0.8, and by 0.75 s it is exactly 1.
        playerInput.OnGameOver();
        Transform panel = playerInput.m_gameOverPanel.transform;

        Run("wait 0.25");
        Assert.InRange(panel.localScale.x, 0.4f, 0.8f);
        Run("wait 0.5");
        Assert.Equal(1, panel.localScale.x);
    }

    [Fact]
    public void TheFirstMusicLastsThroughSceneLoads()
    {
        Run("scene Menu");
        // Single throws if a scene load leaves two instances, and Assert.Same proves the first one
        // survived.
        PersistentSingleton music = Object.FindObjectsOfType<PersistentSingleton>().Single();

        Run("click 400 300");
        Assert.Same(music, Object.FindObjectsOfType<PersistentSingleton>().Single());
        Run("scene Menu");
        Assert.Same(music, Object.FindObjectsOfType<PersistentSingleton>().Single());
    }

    [Fact]
    public void AHigherScoreIsStoredAndATieIsNot()
    {
        // Each test has a fresh prefs file, so 5 is stored. An equal 5 or a lower 3 is rejected
        // and leaves 5 stored.
        Assert.True(HighScore.CheckHighscore(5));
        Assert.False(HighScore.CheckHighscore(5));
        Assert.False(HighScore.CheckHighscore(3));
        Assert.Equal(5, HighScore.GetHighScore());
    }
}

// The scenes in build order, built in code as the saved scenes hold them. Missing art is a blank
// named object. On screen a canvas's centre is (400, 300); in the game the camera looks straight
// down, so a friend at (x, 0, z) is at screen point (400 + 60x, 300 + 60z).
using System.Collections.Generic;
using System.Linq;
using ColorRandomizerNamespace;
using ObjectRandomization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each entry is a spot on the ground given as (x, z). By the header's formula, (-4, 2) shows
    /// at screen (160, 420) and (4.5, -3) at (670, 120). Entries become friends in order, named
    /// 'Friend 1' to 'Friend 10'.
    /// </summary>
    public static readonly Vector2[] kFriendPositions =
    {
        new Vector2(-4, 2), new Vector2(-3, 2), new Vector2(-3.5f, 3),
        new Vector2(2, 2), new Vector2(3, 2),
        new Vector2(-1, -2), new Vector2(0, -2), new Vector2(-0.5f, -3),
        new Vector2(-0.5f, 4), new Vector2(4.5f, -3),
    };

    /// <summary>
    /// Registration order is the build index: Menu 0, Game 1, StateMachine 2, MBStateMachine 3 and
    /// Lists 4, so SceneManager.LoadScene(0) opens the menu.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Game", Game);
        Host.RegisterScene("StateMachine", StateMachineScene);
        Host.RegisterScene("MBStateMachine", MBStateMachineScene);
        Host.RegisterScene("Lists", Lists);
    }

    static void Menu()
    {
        Transform canvas = MakeCanvas();
        // The text sits 150 above the canvas centre, at screen (400, 450), and its HighscoreText
        // component is handed this same label through m_text.
        TMP_Text highscore = MakeText("HighscoreText", canvas, 0, 150, "");
        highscore.gameObject.AddComponent<HighscoreText>().m_text = highscore;
        MainMenu menu = canvas.gameObject.AddComponent<MainMenu>();
        // Play sits on the canvas centre at screen (400, 300) and Quit at (400, 220). Each is 140
        // by 50, so 'click 400 300' hits Play.
        MakeButton("Play", canvas, 0, 0).onClick.AddListener(menu.PlayGame);
        MakeButton("Quit", canvas, 0, -80).onClick.AddListener(menu.QuitGame);
        new GameObject("FPSDisplay", typeof(FPSDisplay));
        new GameObject("Music", typeof(PersistentSingleton), typeof(AudioSource));
    }

    static void Game()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.localPosition = new Vector3(0, 10, 0);
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        camera.orthographic = true;
        // Orthographic size 5 is half the view height in world units, and half of the 600-pixel
        // screen is 300 pixels, so one unit is 60 pixels, the factor in the header's formula. The
        // camera at height 10, pitched 90 degrees, looks straight down the y axis.
        camera.orthographicSize = 5;

        BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
        // The ground is centred 0.5 below zero with a height of 1, so its top face lies at y = 0,
        // where the friends stand.
        ground.transform.localPosition = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(20, 1, 20);

        new GameObject("ShirtColors").AddComponent<ColorRandomizer>().palette = new ColorRandomizerPalette
        {
            colors = new[] { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.9f), new Color(1f, 0.6f, 0.1f), Color.white }
        };

        // These clips carry only a name, and every friend shares the same three.
        AudioClip[] clips = { new AudioClip { name = "Pop" }, new AudioClip { name = "Boop" }, new AudioClip { name = "Huh" } };
        for (int i = 0; i < kFriendPositions.Length; i++)
            MakeFriend("Friend " + (i + 1), kFriendPositions[i], clips);

        GameObject particles = new GameObject("PokeParticles", typeof(ParticleSystem));

        Transform canvas = MakeCanvas();
        // The bars are 20 wide and the full 600 high, centred at screen x 10 and 790 on the two
        // edges.
        Image barLeft = MakeImage("BarLeft", canvas, -390, 0, 20, 600);
        Image barRight = MakeImage("BarRight", canvas, 390, 0, 20, 600);
        TMP_Text canPokeText = MakeText("CanPokeText", canvas, 0, 260, "Poke People!");
        Image cantPoke = MakeImage("CantPoke", canvas, 0, 0, 200, 200);
        // The image is red with alpha 0, so it starts invisible.
        cantPoke.color = new Color(1, 0, 0, 0);
        FadeInOut cantPokeEffect = cantPoke.gameObject.AddComponent<FadeInOut>();
        cantPokeEffect.m_image = cantPoke;
        // FadeInOut gets its own Timer on the same object, left at the default interval of 1 s.
        cantPokeEffect.m_timer = cantPoke.gameObject.AddComponent<Timer>();

        Image panel = MakeImage("GameOverPanel", canvas, 0, 0, 400, 300);
        // The panel starts at a fifth of its 400 by 300 size. Its own Timer runs 0.5 s, which is
        // 30 frames.
        panel.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        panel.gameObject.AddComponent<Timer>().m_intervalTime = 0.5f;
        ScaleAnimation scaleAnimation = panel.gameObject.AddComponent<ScaleAnimation>();
        scaleAnimation.m_maxSize = 1;
        scaleAnimation.m_curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        TMP_Text timeText = MakeText("TimeText", panel.transform, 0, 60, "");
        // The button row sits 60 below the panel centre. At a panel scale of 1, Retry lands at
        // screen (320, 240) and Menu at (480, 240), each loading its scene by name through
        // SceneLoader.
        RectTransform buttons = MakeRect("GameOverButtons", panel.transform, 0, -60, 300, 60);
        MakeSceneButton("Retry", buttons, -80, "Game");
        MakeSceneButton("Menu", buttons, 80, "Menu");

        PlayerInput playerInput = new GameObject("PlayerInput").AddComponent<PlayerInput>();
        playerInput.m_camera = camera;
        playerInput.m_particlesTransform = particles.transform;
        playerInput.m_particleSystem = particles.GetComponent<ParticleSystem>();
        playerInput.m_cooldownTimer = playerInput.gameObject.AddComponent<Timer>();
        // The cooldown is 2 s, which is 120 frames of 1/60 s.
        playerInput.m_cooldownTimer.m_intervalTime = 2;
        playerInput.m_barLeft = barLeft;
        playerInput.m_barRight = barRight;
        playerInput.m_cantPokeEffect = cantPokeEffect;
        playerInput.m_colorPokeYes = new Color(0.3f, 0.9f, 0.3f);
        playerInput.m_colorPokeNo = new Color(0.9f, 0.3f, 0.3f);
        playerInput.m_colorPokeYesText = Color.white;
        playerInput.m_colorPokeNoText = new Color(0.9f, 0.3f, 0.3f);
        playerInput.m_canPokeText = canPokeText.gameObject;
        playerInput.m_canPokeTextText = canPokeText;
        playerInput.m_gameOverPanel = panel.gameObject;
        playerInput.m_gameOverButtons = buttons.gameObject;
        playerInput.m_highScoreText = timeText;

        // SmombieMaker reaches the game only through the same PlayerInput that holds every piece
        // above.
        new GameObject("SmombieMaker").AddComponent<SmombieMaker>().m_playerInput = playerInput;
        new GameObject("FPSDisplay", typeof(FPSDisplay));
    }

    static void MakeFriend(string name, Vector2 position, AudioClip[] clips)
    {
        GameObject root = new GameObject(name);
        // The 2D spot maps its x to x and its y to z, with the friend on the ground at height 0.
        root.transform.localPosition = new Vector3(position.x, 0, position.y);
        // Friend before the StateMachine, so it wakes first.
        Friend friend = root.AddComponent<Friend>();
        StateMachine stateMachine = root.AddComponent<StateMachine>();
        stateMachine.m_stateScriptNames = new[] { "Talking", "Isolated", "Smombie" };
        stateMachine.m_startState = "Talking";
        root.AddComponent<AudioSource>();
        friend.m_jumpTimer = root.AddComponent<Timer>();
        // The jump timer runs 0.5 s, or 30 frames. The curve rises from 0 to 1 at time 0.5 and
        // falls back to 0 at time 1.
        friend.m_jumpTimer.m_intervalTime = 0.5f;
        friend.m_jumpCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        friend.m_soundRandomizer = root.AddComponent<ObjectRandomizer>();
        // Each clip gets its own ObjectInfo, with the weighting left at its class default.
        friend.m_soundRandomizer.objects = clips.Select(clip => new ObjectInfo { obj = clip }).ToList();
        friend.m_colorTalking = new Color(0.3f, 0.8f, 0.3f);
        friend.m_colorIsolated = new Color(0.9f, 0.8f, 0.2f);
        friend.m_colorSmombie = new Color(0.5f, 0.3f, 0.6f);

        friend.m_model = MakeChild("Model", root.transform).transform;
        // One face renderer fills two fields, m_face and m_faceRenderer.
        friend.m_face = friend.m_faceRenderer = MakeChild("Face", friend.m_model).AddComponent<MeshRenderer>();
        friend.m_shirt = MakeChild("Shirt", friend.m_model).AddComponent<MeshRenderer>();
        friend.m_modelSmombie = MakeChild("ModelSmombie", root.transform).transform;
        // The smombie model has its own Shirt and Body. These names repeat across both models and
        // all ten friends, so 'show Shirt' finds only the first one made.
        friend.m_shirtSmombie = MakeChild("Shirt", friend.m_modelSmombie).AddComponent<MeshRenderer>();
        friend.m_renderers = new Renderer[]
        {
            MakeChild("Body", friend.m_model).AddComponent<MeshRenderer>(),
            MakeChild("Body", friend.m_modelSmombie).AddComponent<MeshRenderer>(),
        };

        GameObject collider = MakeChild("Collider", root.transform);
        // The tag sits on this child rather than on the root, so code that hits the box gets the
        // Collider object.
        collider.tag = "Friend";
        BoxCollider box = collider.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        // The centre is 1 up and the height 2, so the box spans y 0 to 2 from the ground. Its
        // 0.8-unit width is 48 pixels seen from above.
        box.size = new Vector3(0.8f, 2, 0.8f);

        friend.m_friendConnection = MakeChild("Connection", root.transform).transform;
        friend.m_friendConnection.localPosition = new Vector3(0, 0, -0.5f);
        // The connection sits half a unit behind the friend on z, shortened to 0.75 of its depth.
        friend.m_friendConnection.localScale = new Vector3(1, 1, 0.75f);
        friend.m_questionParticles = MakeChild("QuestionParticles", root.transform);
        friend.m_questionParticles.AddComponent<ParticleSystem>();
        friend.m_speechParticles = MakeChild("SpeechParticles", root.transform);
        friend.m_speechParticles.AddComponent<ParticleSystem>();
    }

    static void StateMachineScene()
    {
        StateMachine stateMachine = new GameObject("StateMachine").AddComponent<StateMachine>();
        stateMachine.m_stateScriptNames = new[] { "StateA", "StateB" };
        stateMachine.m_startState = "StateA";
        // The controller gets the machine on the same object. The states come only as the names
        // StateA and StateB, and the machine starts in StateA.
        stateMachine.gameObject.AddComponent<StateController>().stateMachine = stateMachine;
    }

    static void MBStateMachineScene()
    {
        MonoBehaviourStateMachine stateMachine = new GameObject("MBStateMachine").AddComponent<MonoBehaviourStateMachine>();
        // MBStateA is both the first listed state and the start state, and both states are
        // components on the machine's own object.
        MBStateA stateA = stateMachine.gameObject.AddComponent<MBStateA>();
        stateMachine.m_states.Add(stateA);
        stateMachine.m_states.Add(stateMachine.gameObject.AddComponent<MBStateB>());
        stateMachine.m_startState = stateA;
        stateMachine.gameObject.AddComponent<MBStateController>().m_stateMachine = stateMachine;
    }

    static void Lists()
    {
        Transform canvas = MakeCanvas();
        // The filler sits on the canvas and is handed each list below. Its Start fills them once
        // all have woken.
        ListsFiller filler = canvas.gameObject.AddComponent<ListsFiller>();

        // A scroll view of 200 at the left, its content the draggable list.
        ScrollRect scrollRect = MakeRect("ScrollView", canvas, -200, 0, 300, 200).gameObject.AddComponent<ScrollRect>();
        // The content starts 0 high. Host arranges every VerticalLayoutGroup and ScrollRect each
        // frame after the updates.
        scrollRect.content = MakeRect("DraggableObjectsList", scrollRect.transform, 0, 0, 300, 0);
        scrollRect.content.gameObject.AddComponent<VerticalLayoutGroup>();
        filler.m_draggables = scrollRect.content.gameObject.AddComponent<DraggableObjectsList>();
        filler.m_draggables.scrollRect = scrollRect;
        scrollRect.content.gameObject.AddComponent<ScrollRectDisabler>().scrollRect = scrollRect;

        // With no parent the slot is a root object. MakePrefab below marks it and its children as
        // a template, so it is never woken, updated, found or hit, and only reaches the list as
        // its prefab.
        RectTransform slot = MakeRect("DraggableObjectSlot", null, 0, 0, 300, 60);
        DragAcceptZone zone = MakeRect("DragAcceptZone", slot, 0, 0, 300, 60).gameObject.AddComponent<DragAcceptZone>();
        zone.setImageTransparent = zone.gameObject.AddComponent<Image>();
        // ObjectSpace fills the whole slot and gets its own VerticalLayoutGroup on the next line.
        slot.gameObject.AddComponent<DraggableObjectSlot>().objectSpace = MakeRect("ObjectSpace", slot, 0, 0, 300, 60);
        slot.GetComponent<DraggableObjectSlot>().objectSpace.gameObject.AddComponent<VerticalLayoutGroup>();
        filler.m_draggables.draggableSlotPrefab = MakePrefab(slot);

        RectTransform item = MakeRect("DraggableObject", null, 0, 0, 280, 50);
        MakeText("Label", item, -40, 0, "");
        DraggableObject draggable = item.gameObject.AddComponent<DraggableObject>();
        // The 280-wide item keeps its label left of centre at -40 and a 60-wide trigger zone from
        // 80 to 140, flush with its right edge. Pressing the zone's Button starts the drag.
        draggable.dragTriggerZone = MakeRect("DragTriggerZone", item, 110, 0, 60, 50);
        draggable.dragTriggerZone.gameObject.AddComponent<Button>().onClick.AddListener(draggable.StartDragging);
        filler.m_draggables.draggableObjectPrefab = MakePrefab(item);

        // The sortable list at the right.
        RectTransform sortable = MakeRect("SortableList", canvas, 200, 0, 300, 0);
        sortable.gameObject.AddComponent<VerticalLayoutGroup>();
        filler.m_sortable = sortable.gameObject.AddComponent<SortableList>();
        RectTransform sortableSlot = MakeRect("SortableListSlot", null, 0, 0, 300, 50);
        sortableSlot.gameObject.AddComponent<Image>();
        // Each slot asks the layout group for at least 50 in height.
        sortableSlot.gameObject.AddComponent<LayoutElement>().minHeight = 50;
        sortableSlot.gameObject.AddComponent<SortableListSlot>();
        filler.m_sortable._slotPrefab = MakePrefab(sortableSlot);
        RectTransform element = MakeRect("SortableListElement", null, 0, 0, 300, 50);
        MakeText("Label", element, 0, 0, "");
        SortableListElement sortableElement = element.gameObject.AddComponent<SortableListElement>();
        // Here the whole element is the button, so a press anywhere on it starts the drag, unlike
        // the draggable item's small zone.
        element.gameObject.AddComponent<Button>().onClick.AddListener(sortableElement.StartDragging);
        filler.m_sortable._elementPrefab = MakePrefab(element);

        // The item list sits at screen (400, 70), below both other lists, and starts with an empty
        // list of items.
        RectTransform itemList = MakeRect("UIItemList", canvas, 0, -230, 200, 0);
        itemList.gameObject.AddComponent<VerticalLayoutGroup>();
        filler.m_itemList = itemList.gameObject.AddComponent<UIItemList>();
        filler.m_itemList.m_items = new List<GameObject>();
        // The item template is a bare root text reading 'Item'.
        filler.m_itemList.m_itemPrefab = MakePrefab(MakeText("Item", null, 0, 0, "Item").GetComponent<RectTransform>());
    }

    static GameObject MakeChild(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        // SetParent with false keeps the local values as they are set, so children are placed
        // relative to their parent.
        child.transform.SetParent(parent, false);
        return child;
    }

    static GameObject MakePrefab(RectTransform prefab)
    {
        // Marks the object and all its children as a template, then returns the GameObject that
        // the list fields expect.
        Host.MakePrefab(prefab.gameObject);
        return prefab.gameObject;
    }

    static Transform MakeCanvas()
    {
        // Every canvas brings its own EventSystem, and Host only passes presses to buttons while
        // EventSystem.current is set.
        new GameObject("EventSystem", typeof(EventSystem));
        // A root rect centred at (400, 300) and 800 by 600 spans the whole screen.
        RectTransform canvas = MakeRect("Canvas", null, 400, 300, 800, 600);
        canvas.gameObject.AddComponent<Canvas>();
        return canvas;
    }

    static RectTransform MakeRect(string name, Transform parent, float x, float y, float width, float height)
    {
        RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        // Position is set after parenting, so x and y are offsets from the parent: 0, 150 on the
        // canvas becomes screen (400, 450).
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    static Image MakeImage(string name, Transform parent, float x, float y, float width, float height)
    {
        return MakeRect(name, parent, x, y, width, height).gameObject.AddComponent<Image>();
    }

    static TMP_Text MakeText(string name, Transform parent, float x, float y, string text)
    {
        // Every text is 200 by 40, whatever it holds.
        TMP_Text label = MakeRect(name, parent, x, y, 200, 40).gameObject.AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, float x, float y)
    {
        Image image = MakeImage(name, parent, x, y, 140, 50);
        // The label child repeats the button's name, so the Play button reads 'Play'.
        MakeText("Text", image.transform, 0, 0, name);
        return image.gameObject.AddComponent<Button>();
    }

    static void MakeSceneButton(string name, Transform parent, float x, string sceneName)
    {
        // Scene buttons sit on their parent's centre line, and only their x varies.
        Button button = MakeButton(name, parent, x, 0);
        SceneLoader loader = button.gameObject.AddComponent<SceneLoader>();
        loader.m_sceneName = sceneName;
        // The click goes to the button's own SceneLoader, which holds the scene name.
        button.onClick.AddListener(loader.LoadScene);
    }
}

// What a game using the lists does once its scene has woken: fills them and logs their events.
public class ListsFiller : MonoBehaviour
{
    public DraggableObjectsList m_draggables;
    public SortableList m_sortable;
    public UIItemList m_itemList;

    /// <summary>
    /// Start runs in the first frame after the scene is built and woken, so every list has already
    /// had its Awake.
    /// </summary>
    void Start()
    {
        // Each event is assigned with =, replacing any handler already there, and only logs the
        // two indices.
        m_draggables.eventSwap = (index1, index2) => Debug.Log("Swap " + index1 + " " + index2);
        m_draggables.eventPreviewStart = (index1, index2) => Debug.Log("Preview start " + index1 + " " + index2);
        m_draggables.eventPreviewEnd = (index1, index2) => Debug.Log("Preview end " + index1 + " " + index2);
        m_sortable.eventElementsSwapped = (index1, index2) => Debug.Log("Sortable swap " + index1 + " " + index2);
        for (int i = 0; i < 5; i++)
        {
            // This adds five objects and five elements, numbered 0 to 4. Each new one's first
            // TMP_Text is its Label, since the templates hold no other text.
            m_draggables.AddDraggableObject().transform.GetComponentsInChildren<TMP_Text>()[0].text = "Object " + i;
            m_sortable.AddElement().transform.GetComponentsInChildren<TMP_Text>()[0].text = "Element " + i;
        }
        // The item list gets three items.
        m_itemList.SetItemCount(3);
    }
}

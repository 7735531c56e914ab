// Plays Unity's part for the game over the stand-ins in stubs/: builds the scene and the prefabs as the Unity
// scene would hold them, runs the frame loop, and turns the player's moves into touches, button clicks, keys and
// physics contacts. MainMenuView.Start, on the first frame, starts the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Engine;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// Length of one frame in seconds: every step advances the game by 1/30 s, so "wait 1" runs
    /// Math.Round(1 / (1/30)) = 30 steps.
    /// </summary>
    const float c_frame = 1 / 30f;
    /// <summary>
    /// Colour names for the ball line of show, indexed by BallView.m_colorInd; the order matches
    /// the letters b r c y p v that show prints for floor tiles.
    /// </summary>
    static readonly string[] s_colors = { "blue", "red", "cyan", "yellow", "pink", "purple" };

    public MainMenuView m_menu;
    public MainGameView m_game;
    GameObject m_canvas;
    GameObject m_sys;
    PlantView m_plant;
    TrapGroupView m_group;
    /// <summary>
    /// One TrapView array per floor of the newest tower, refilled by step; the hit, fall and ground
    /// moves index it as floor, then tile.
    /// </summary>
    List<TrapView[]> m_tiles = new List<TrapView[]>();
    /// <summary>
    /// Each clickable node by its name, with the action a click move runs; the Button itself only
    /// decides whether the click counts.
    /// </summary>
    Dictionary<string, (Button button, Action action)> m_buttons = new Dictionary<string, (Button, Action)>();

    public Game()
    {
        // Invariant culture makes float.Parse in moves and the "0.00" formats in show use a dot as
        // the decimal sign on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Prefabs go into Resources.assets before the scene is built and before the first frame,
        // so a load by one of these paths finds them from the start.
        buildPrefabs();
        buildScene();
        step();
    }

    /// <summary>
    /// A null parent leaves the object at the root; the flag is set on the object itself, so a
    /// child of an inactive parent stays inactive in the hierarchy.
    /// </summary>
    static GameObject node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent);
        return go;
    }

    static T add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return node(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The click move runs the stored action directly, not any listener on the Button.
    /// </summary>
    GameObject button(string name, Transform parent, Action action, bool active = true)
    {
        GameObject go = node(name, parent, active);
        m_buttons[name] = (go.AddComponent<Button>(), action);
        return go;
    }

    void buildPrefabs()
    {
        // The Resources root is inactive, so the templates under it are not active in the
        // hierarchy; only copies the game makes from them are.
        Transform assets = node("Resources", null, false).transform;

        TrapGroupView group = add<TrapGroupView>("TrapGroup_a2", assets);
        // The group's m_trapBg holds the floors; step reads each of its children as one floor.
        group.m_trapBg = node("floors", group.transform).transform;
        Resources.assets["Prefab/MainGame/TrapGroup_a2"] = group.gameObject;

        GameObject floor = node("trapGroupB", assets);
        floor.AddComponent<TrapfloorView>();
        // Sixteen tiles make one full ring: tile i is turned i * 22.5 degrees and placed 3 units
        // out along that heading, so tile 0 sits at (0, 0, 3) and tile 4, at 90 degrees, at about
        // (3, 0, 0).
        for (int i = 0; i < 16; i++)
        {
            TrapView tile = add<TrapView>("tile", floor.transform);
            tile.gameObject.AddComponent<Rigidbody>();
            tile.gameObject.AddComponent<MeshRenderer>();
            tile.gameObject.AddComponent<MeshCollider>();
            tile.transform.localRotation = Quaternion.Euler(0, i * 22.5f, 0);
            tile.transform.localPosition = tile.transform.localRotation * new Vector3(0, 0, 3);
            tile.m_trapColor = node("color", tile.transform);
            // The colour part starts tagged wallfw; BallView reacts only to colliders tagged trap,
            // and show prints a tile's letter in lower case only when this tag is trap.
            tile.m_trapColor.tag = "wallfw";
            tile.m_trapColor.AddComponent<MeshCollider>();
            tile.m_trapfw = node("fw", tile.transform);
            // The fw detector receives the neighbour contacts step sends and reaches its tile
            // through m_TrapView.
            tile.m_trapfw.AddComponent<TrapViewfw>().m_TrapView = tile;
        }
        Resources.assets["Prefab/MainGame/trapGroupB"] = floor;

        GameObject bullet = node("bullet_01", assets);
        GameObject ball = node("ball", bullet.transform);
        ball.tag = "ball";
        ball.AddComponent<BallView>();
        // The ball is made without gravity; show counts a ball as flying only when its Rigidbody
        // has gravity on and a positive z force.
        ball.AddComponent<Rigidbody>().useGravity = false;
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<MeshCollider>();
        Resources.assets["Prefab/Ball/bullet_01"] = bullet;

        // Each effect prefab is an empty root with one particles renderer under it; show counts
        // live blasts as children of the effects node.
        foreach (string fx in new[] { "blast", "presentblast" })
        {
            GameObject blast = node(fx, assets);
            add<MeshRenderer>("particles", blast.transform);
            Resources.assets["Prefab/fx/" + fx] = blast;
        }

        GameObject popup = node("scoreEff", assets);
        ScoreTxtView score = popup.AddComponent<ScoreTxtView>();
        // Text and TextEffAnimation sit on the popup's own object, where
        // TextEffAnimation.startMove finds the Text through GetComponentInChildren.
        score.m_txt = popup.AddComponent<Text>();
        score.m_TextEffAnimation = popup.AddComponent<TextEffAnimation>();
        Resources.assets["Prefab/scoreEff"] = popup;
    }

    void buildScene()
    {
        // Both roots are built inactive and switched on at the end, so components wake only after
        // every field below has been wired.
        GameObject world = node("World", null, false);
        m_canvas = node("Canvas", null, false);
        Transform canvas = m_canvas.transform;

        m_menu = add<MainMenuView>("menu", canvas);
        m_menu.m_txt = add<Text>("best", m_menu.transform);
        button("start", m_menu.transform, () => m_menu.clickStartMissGame());
        button("sys", m_menu.transform, () => m_menu.clickSysBtn());
        m_menu.m_sharkBtn = button("shake", m_menu.transform, () => m_menu.clickSharkBtn(), false).AddComponent<Image>();
        m_menu.m_soundBtn = button("sound", m_menu.transform, () => m_menu.clickSoundBtn(), false).AddComponent<Image>();
        m_menu.m_PublicView = add<PublicView>("public", canvas);
        m_menu.m_PublicView.m_dtips = node("tips", m_menu.m_PublicView.transform, false).transform;

        m_game = add<MainGameView>("game", canvas, false);
        // The menu reaches the game view through this field, as GameManager does through
        // MainMenuView.m_this.
        m_menu.m_MainGameView = m_game;
        Transform view = m_game.transform;
        m_game.m_Slider = add<Slider>("progress", view);
        m_game.m_SliderBg = add<Image>("progress back", m_game.m_Slider.transform);
        m_game.m_SliderFg = add<Image>("progress fill", m_game.m_Slider.transform);
        m_game.m_SliderTc = add<Image>("progress tip", m_game.m_Slider.transform);
        m_game.m_SliderTxt = add<Text>("percent", m_game.m_Slider.transform);
        m_game.m_lastLvImg = add<Image>("last level", view);
        m_game.m_lastLvTxt = add<Text>("last level", m_game.m_lastLvImg.transform);
        m_game.m_nowLvImg = add<Image>("level", view);
        m_game.m_nowLvTxt = add<Text>("level", m_game.m_nowLvImg.transform);
        m_game.m_nextLvImg = add<Image>("next level", view);
        m_game.m_nextLvTxt = add<Text>("next level", m_game.m_nextLvImg.transform);
        m_game.m_rEndImg = add<Image>("ammo", view);
        m_game.m_rEndTImeTxt = add<Text>("ammo time", m_game.m_rEndImg.transform);
        // The touch node stands for the game's touch area: play passes taps and drags to the game
        // only while it is active in the hierarchy.
        m_game.m_btn = node("touch", view).transform;
        m_game.m_timeBg = node("countdown", view).transform;
        m_game.m_timeSp = add<Image>("countdown fill", m_game.m_timeBg);
        m_game.m_ballNumTxt = add<Text>("balls", view);
        GameObject tool = button("tool", view, () => m_game.clickConTool());
        m_game.m_btnTool1 = tool.GetComponent<Button>();
        m_game.m_adLogo1 = add<Image>("ad logo", tool.transform);
        m_game.m_toolNumbg1 = add<Image>("tool count", tool.transform);
        m_game.m_toolNumtxt1 = add<Text>("tool count", m_game.m_toolNumbg1.transform);
        m_game.m_missscoreTxtBg = node("score popups", view).transform;
        m_game.m_missscoreTxt = add<Text>("score", view);
        // Pause only switches the sys panel on; the resume button closes it through
        // SysView.clickClose.
        button("pause", view, () => m_sys.SetActive(true));

        m_game.m_FailView = add<FailView>("fail", view, false);
        m_game.m_FailView.m_obj = node("fail panel", m_game.m_FailView.transform).transform;
        m_game.m_FailView.m_sp = add<Image>("revive bar", m_game.m_FailView.m_obj);
        m_game.m_FailView.m_saveBtn = button("revive", m_game.m_FailView.m_obj, () => m_game.m_FailView.clickSave()).transform;
        m_game.m_FailView.m_closeBtn = button("close", m_game.m_FailView.m_obj, () => m_game.m_FailView.clickClose()).transform;

        m_game.m_WinView = add<WinView>("win", view, false);
        m_game.m_WinView.m_obj = node("win panel", m_game.m_WinView.transform).transform;
        m_game.m_WinView.m_txt = add<Text>("win best", m_game.m_WinView.m_obj);
        button("next", m_game.m_WinView.m_obj, () => m_game.m_WinView.clickNext());
        button("reward", m_game.m_WinView.m_obj, () => m_game.m_WinView.clickReward());

        m_sys = add<SysView>("sys", canvas, false).gameObject;
        button("resume", m_sys.transform, () => m_sys.GetComponent<SysView>().clickClose());
        m_menu.m_LoadingView = add<LoadingView>("loading", canvas, false);
        m_menu.m_LoadingView.gameObject.AddComponent<Image>();

        m_game.m_cameraBg = node("camera base", world.transform).transform;
        m_game.m_Camera = add<Camera>("camera", m_game.m_cameraBg);
        // The camera sits 1 up and 10 back from its base; show reports this height and the base's
        // y rotation as the tower angle.
        m_game.m_Camera.transform.localPosition = new Vector3(0, 1, -10);
        m_game.m_trapBg = node("tower", world.transform).transform;
        m_game.m_ballBg = node("launcher", world.transform).transform;
        m_game.m_ballRunBg = node("balls in flight", world.transform).transform;
        m_game.m_effBg = node("effects", world.transform).transform;
        m_plant = add<PlantView>("ground", world.transform);
        m_plant.gameObject.tag = "plat";
        // The ground lies 12 below the world origin and is tagged plat; the ground move hands it a
        // tile's collider as a contact.
        m_plant.transform.localPosition = new Vector3(0, -12, 0);
        m_game.m_Plant = m_plant.transform;

        world.SetActive(true);
        m_canvas.SetActive(true);
    }

    // One frame; a new tower gets its physics contacts: each tile's detector touches its neighbours on the ring
    // and the tiles above and below.
    void step()
    {
        // The frame runs before the new-tower check, so a tower spawned during this frame is wired
        // on the same step.
        PlayerLoop.Step(c_frame);
        Transform tower = m_game.m_trapBg;
        // Only the last child of the tower node counts as the current tower; a last child without
        // TrapGroupView gives null and nothing is wired.
        TrapGroupView group = tower.childCount == 0 ? null : tower.GetChild(tower.childCount - 1).GetComponent<TrapGroupView>();
        // Contacts are sent once per tower: the same group as last time, or no tower at all, ends
        // the step here.
        if (group == m_group || group == null)
        {
            return;
        }
        m_group = group;
        // Floors are read in child order, so the indices in later moves refer to this tower only.
        m_tiles = Enumerable.Range(0, group.m_trapBg.childCount).Select(f => group.m_trapBg.GetChild(f).gameObject.GetComponentsInChildren<TrapView>()).ToList();
        for (int f = 0; f < m_tiles.Count; f++)
        {
            int n = m_tiles[f].Length;
            for (int i = 0; i < n; i++)
            {
                // Ring neighbours wrap around: with n = 16, tile 0 touches tiles 1 and 15, and
                // tile 15 touches 14 and 0.
                List<TrapView> near = new List<TrapView> { m_tiles[f][(i + 1) % n], m_tiles[f][(i + n - 1) % n] };
                // The tile with the same index on the floor just below and just above is added;
                // floor 0 gets only the one above.
                near.AddRange(m_tiles.Where((t, g) => Math.Abs(g - f) == 1).Select(t => t[i]));
                // Each contact reaches the tile's fw detector as OnTriggerEnter carrying the
                // neighbour's colour collider.
                near.ForEach(t => m_tiles[f][i].m_trapfw.SendMessage("OnTriggerEnter", t.m_trapColor.GetComponent<Collider>()));
            }
        }
    }

    /// <summary>
    /// Returns the text to print: the report for show, nothing for a blank line or a move that was
    /// read, and "cannot read" otherwise.
    /// </summary>
    public string move(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only the exact word show, after trimming, gives the report; show followed by more words
        // goes on to play and is not read.
        if (w.Length == 0 || line.Trim() == "show")
        {
            return w.Length == 0 ? "" : show();
        }
        try
        {
            if (w[0] == "wait" && w.Length == 2)
            {
                // Waiting rounds to whole frames: "wait 0.5" runs 15 steps, while "wait 0.01"
                // rounds 0.3 down to 0 and runs none; no extra step follows a wait.
                for (int i = (int)Math.Round(float.Parse(w[1]) / c_frame); i > 0; i--)
                {
                    step();
                }
                return "";
            }
            if (!play(w))
            {
                return "cannot read: " + line + "\n";
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException || e is IndexOutOfRangeException)
        {
            // Bad numbers and out-of-range floor or tile indices end up here; any other exception
            // is not caught and leaves move.
            return "cannot read: " + line + "\n";
        }
        // Every move that was read, even a click with no effect, is followed by one frame, so its
        // results appear in the next report.
        step();
        return "";
    }

    bool play(string[] w)
    {
        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        // While the touch node is inactive, a tap still moves Input.mousePosition but the game
        // gets no touch calls.
        bool touch = m_game.m_btn.gameObject.activeInHierarchy;
        if (w[0] == "tap" && w.Length == 3)
        {
            Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
            if (touch)
            {
                // Enter, click and exit all run before the next frame, so a tap is a press and
                // release on one spot.
                m_game.onTouchEnter();
                m_game.onTouchClick();
                m_game.onTouchExit();
            }
        }
        else if (w[0] == "drag" && w.Length == 2)
        {
            Input.mousePosition = centre;
            if (touch)
            {
                m_game.onTouchEnter();
                // The pointer moves only along x: "drag 40" goes from the screen centre to 40
                // pixels right of it before onTouchMove, and the touch ends there.
                Input.mousePosition = centre + new Vector3(float.Parse(w[1]), 0, 0);
                m_game.onTouchMove();
                m_game.onTouchClick();
                m_game.onTouchExit();
            }
        }
        else if (w[0] == "click" && w.Length == 2 && m_buttons.ContainsKey(w[1]))
        {
            (Button button, Action action) = m_buttons[w[1]];
            // A click on a hidden or non-interactable button does nothing yet still counts as
            // read; a name not in m_buttons falls through to "cannot read".
            if (button.gameObject.activeInHierarchy && button.interactable)
            {
                action();
            }
        }
        else if (w[0] == "key" && w.Length == 2 && w[1] == "escape")
        {
            // Only escape is known; the key is set for the next frame's Input reads.
            Input.keyDown = KeyCode.Escape;
        }
        else if (w[0] == "event" && w.Length == 2)
        {
            // Raises any named event with null data; a name with no handlers does nothing.
            EventsMgr.Instance.DispatchEvent(w[1], null);
        }
        else if ((w[0] == "hit" || w[0] == "fall" || w[0] == "ground") && w.Length == 3)
        {
            // An index out of range throws, and move reports the line as unread.
            TrapView tile = m_tiles[int.Parse(w[1])][int.Parse(w[2])];
            // The flying ball is the newest child of the balls-in-flight node; with none, a hit is
            // ignored.
            Transform flying = m_game.m_ballRunBg.childCount > 0 ? m_game.m_ballRunBg.GetChild(m_game.m_ballRunBg.childCount - 1) : null;
            // A tile that compares equal to null is skipped without error.
            if (tile == null || (w[0] == "hit" && flying == null))
            {
                return true;
            }
            if (w[0] == "hit")
            {
                // BallView acts on this colour collider only when it is tagged trap.
                flying.gameObject.GetComponentInChildren<BallView>().gameObject.SendMessage("OnTriggerEnter", tile.m_trapColor.GetComponent<Collider>());
            }
            else if (w[0] == "fall")
            {
                // A fall drops the tile 3 units in world space without going through its physics.
                tile.transform.position = tile.transform.position - new Vector3(0, 3, 0);
            }
            else
            {
                // The ground receives the tile's own collider, not its colour part.
                m_plant.gameObject.SendMessage("OnTriggerEnter", tile.GetComponent<Collider>());
            }
        }
        else
        {
            // Any other word or word count is an unknown move.
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds a plain report of what a player would see and hear by reading the views' fields; it
    /// clears the Android and sound logs, so each report lists only what happened since the
    /// previous one.
    /// </summary>
    public string show()
    {
        StringBuilder o = new StringBuilder();
        GameObject[] panels = { m_menu.gameObject, m_game.gameObject, m_game.m_WinView.gameObject, m_game.m_FailView.gameObject, m_sys, m_menu.m_LoadingView.gameObject, m_menu.m_PublicView.m_dtips.gameObject, m_menu.m_sharkBtn.gameObject, m_menu.m_soundBtn.gameObject };
        // Panels are listed by node name in this fixed order, only those active in the hierarchy.
        o.AppendLine("panels: " + string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        foreach (Text text in m_canvas.GetComponentsInChildren<Text>())
        {
            o.AppendLine("text " + text.gameObject.name + ": " + text.text);
        }
        Image[] sprites = { m_menu.m_sharkBtn, m_menu.m_soundBtn, m_game.m_lastLvImg, m_game.m_nowLvImg, m_game.m_nextLvImg, m_game.m_SliderBg, m_game.m_SliderFg, m_game.m_SliderTc };
        // Spaces in node names become dashes, so each name=sprite pair stays one word.
        o.AppendLine("sprites: " + string.Join(" ", sprites.Select(s => s.gameObject.name.Replace(' ', '-') + "=" + (s.sprite == null ? "none" : s.sprite.name))));
        o.AppendLine("slider: " + m_game.m_Slider.value.ToString("0.00"));
        Image[] timers = { m_game.m_timeSp, m_game.m_rEndImg, m_game.m_FailView.m_sp };
        // Only visible timers are listed, each with its fill amount.
        foreach (Image timer in timers.Where(t => t.gameObject.activeInHierarchy))
        {
            o.AppendLine("timer " + timer.gameObject.name + ": " + timer.fillAmount.ToString("0.00"));
        }
        o.AppendLine("tool: " + (m_game.m_btnTool1.interactable ? "enabled" : "disabled") + (m_game.m_adLogo1.gameObject.activeSelf ? ", ad logo" : "") + (m_game.m_toolNumbg1.gameObject.activeSelf ? ", count " + m_game.m_toolNumtxt1.text : ""));
        // The angle is rounded to whole degrees and reduced modulo 360, so 360.2 shows as 0.
        o.AppendLine("camera: height " + m_game.m_Camera.transform.localPosition.y.ToString("0.0") + ", tower angle " + (Math.Round(m_game.m_cameraBg.localEulerAngles.y) % 360));
        GameObject ball = m_game.getBallObj();
        // A ball counts as loaded only while it is active and still parented to the launcher.
        o.AppendLine("ball: " + (ball != null && ball.activeSelf && ball.transform.parent == m_game.m_ballBg ? s_colors[ball.GetComponentInChildren<BallView>().m_colorInd] : "none") + ", left " + Util.Singleton<GameManager>.Instance.m_ballNum + ", flying " + m_game.m_ballRunBg.gameObject.GetComponentsInChildren<Rigidbody>().Count(r => r.useGravity && r.force.z > 0));
        o.AppendLine("tower: " + m_tiles.Count + " floors, " + m_game.m_effBg.childCount + " blasts");
        // Floors print top first, from the highest index down.
        for (int f = m_tiles.Count - 1; f >= 0; f--)
        {
            // One character per tile: x for a missing or deleted tile, _ for one that went down, .
            // for no colour, otherwise the colour letter; "bR.x" is a blue trap tile, a red tile
            // not tagged trap, an uncoloured tile and a deleted one.
            o.AppendLine("floor " + f + ": " + new string(m_tiles[f].Select(t => t == null || t.m_isDel ? 'x' : t.m_isDown ? '_' : t.getColor() < 0 ? '.' : (t.m_trapColor.tag == "trap" ? "brcypv" : "BRCYPV")[t.getColor()]).ToArray()));
        }
        o.AppendLine("android: " + string.Join(" ", AndroidJavaObject.log));
        AndroidJavaObject.log.Clear();
        o.AppendLine("music: " + (AudioManager.m_bgmSource.isPlaying ? AudioManager.m_bgmSource.clip.name : "none"));
        o.AppendLine("sounds: " + string.Join(" ", AudioManager.m_effectSource.oneShots.Select(c => c.name)));
        AudioManager.m_effectSource.oneShots.Clear();
        o.AppendLine("saved: " + (File.Exists("PlayerPrefs.txt") ? string.Join(" ", File.ReadAllLines("PlayerPrefs.txt")) : "nothing"));
        return o.ToString();
    }
}

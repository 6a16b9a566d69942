/*
 * Builds the whole game scene in code for the headless host, so the game's own components run
 * against real objects. Build clears the static hooks, then creates objects between
 * EngineLoop.BeginScene and EngineLoop.EndScene: managers under one root, a UI canvas with a HUD,
 * five tab panels and several popups, plus prefabs and placeholder sprites and clips. Each Build*
 * helper receives the parent transforms made earlier in Build and wires its components' fields and
 * button listeners by hand. The building blocks at the end are shared by all of them: Add creates
 * an object with one component, Prefab also registers it as a prefab, Button attaches a click
 * listener, and Fill uses reflection to give every still-unset public field a blank value.
 * Explicit assignments made after Fill replace the empty arrays it leaves.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The scene the engine would load, built in code: every component in its place with the fields it
// uses wired, the prefabs, the monster table, and blank placeholder art (sprites and clips that
// have only a name). Fill gives a component's unset object fields blank children named after them.
public static class Scene
{
    /// <summary>
    /// Six colours, one for each race index 0 to 5. The same array serves as the new-monster
    /// popup's background light colours and as the info panel's two race colour tables.
    /// </summary>
    static readonly Color[] RaceColors = { new Color(1f, 0.3f, 0.3f), new Color(1f, 0.9f, 0.2f), new Color(0.3f, 0.9f, 0.3f), new Color(0.6f, 0.4f, 0.2f), new Color(0.6f, 0.3f, 0.8f), new Color(0.3f, 0.5f, 1f) };

    public static void Build(string dataDir)
    {
        // The data folder is set before any component exists, so anything that reads the path
        // while the scene is being built sees the folder passed in with --data.
        Application.persistentDataPath = dataDir;
        // Static hooks outlive a scene: a new scene starts without the old scene's handlers.
        GameManager.OnDungeonFightInit = GameManager.OnDungeonToHomeFin = GameManager.OnRebirth = GameManager.OnResetFight = null;
        IronSourceEvents.onRewardedVideoAdOpenedEvent = IronSourceEvents.onRewardedVideoAdClosedEvent = IronSourceEvents.onRewardedVideoAdEndedEvent = null;
        IronSourceEvents.onRewardedVideoAdRewardedEvent = null;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent = null;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent = null;
        EngineLoop.BeginScene();

        // Managers that others read in their Start come first.
        var managers = new GameObject("Managers").transform;
        Add<GameManager>("GameManager", managers);
        Add<DataManager>("DataManager", managers);
        // Fill has already set SkillClips to an empty array, because the field was unset. The next
        // line replaces that array with fifteen named blank clips.
        var sound = Fill(Add<SoundManager>("SoundManager", managers));
        sound.SkillClips = Blanks<AudioClip>("SkillClip", 15);
        // These three objects are created at the root rather than under Managers.
        Add<ADManager>("ADManager", null);
        Add<FacebookManager>("FacebookManager", null);
        Add<PauseManager>("PauseManager", managers);
        Add<DontDestroy>("DontDestroy", null);
        // With asPrefabs set, the particle manager's unset object fields become separate prefab
        // roots instead of its children. HitParticles, which Fill left empty, is then replaced by
        // three prefabs named HitParticle_0 to HitParticle_2.
        var particles = Fill(Add<ParticleManager>("ParticleManager", managers), true);
        particles.HitParticles = Enumerable.Range(0, 3).Select(i => Prefab<Transform>("HitParticle_" + i)).ToArray();
        BuildDamageTexts(managers);
        BuildMissiles(managers);
        BuildSkills(managers);

        // The canvas is given a RectTransform, and Add makes every child of a RectTransform a UI
        // object. As a result, everything built under the canvas, the HUD and the tab panels gets
        // a RectTransform too.
        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        var hud = Ui("HUD", canvas);
        Fill(Add<UIManager>("UIManager", hud));
        Fill(Add<DictionaryManager>("DictionaryManager", hud));
        // Fill creates the loading panel's Panel field as a blank child. Deactivating it here
        // means the scene starts with that panel hidden.
        Fill(Add<LoadingPanel>("LoadingPanel", canvas)).Panel.SetActive(false);

        BuildFight(managers, hud);
        // Five panels are returned. Later code uses them by index: 0 for the field, 1 for
        // dungeons, 2 for artifacts and rebirth, 3 for the shop and 4 for settings.
        var tabs = BuildTabs(canvas);
        BuildField(tabs, canvas, managers);
        BuildDungeons(managers, tabs[1].transform);
        BuildArtifacts(managers, tabs[2].transform, hud);
        Fill(Add<RebirthManager>("RebirthManager", tabs[2].transform));
        // The lambda reads RebirthManager.Instance when the button is tapped, not while the scene
        // is built. The instance therefore only has to exist by the time of the first tap.
        Button(tabs[2].transform, "Rebirth", () => RebirthManager.Instance.DoRebirth());
        var shop = Fill(Add<InappManager>("InappManager", tabs[3].transform));
        // Fill named this button after its field. The new name gives it a unique object name, so
        // Player.Tap, which searches for active objects with GameObject.Find, can reach it as
        // ShopVideo.
        shop.VideoButton.name = "ShopVideo";
        shop.VideoButton.onClick.AddListener(() => RewardActionManager.Instance.ShowInappShopVideo());
        var settings = Fill(Add<SettingManager>("SettingManager", tabs[4].transform));
        settings.BGMToggle.name = "BGMToggle";
        BuildRewards(canvas);
        BuildTutorial(canvas);

        // Every object and listener above is created before EndScene is called.
        EngineLoop.EndScene();
    }

    /// <summary>
    /// Builds four damage-text prefabs, each with a TextMeshPro child named Body. Only the NoLimit
    /// prefab has isNoLimitText set.
    /// </summary>
    static void BuildDamageTexts(Transform managers)
    {
        var m = Add<DamageTextManager>("DamageTextManager", managers);
        Transform Text(string name, bool noLimit)
        {
            var t = Prefab<DamageText3D>(name);
            t.isNoLimitText = noLimit;
            Add<TextMeshPro>("Body", t.transform);
            return t.transform;
        }
        m.dmgText_Player = Text("DamageText_Player", false);
        m.dmgText_Enemy = Text("DamageText_Enemy", false);
        m.dmgText_Skill = Text("DamageText_Skill", false);
        m.dmgText_NoLimit = Text("DamageText_NoLimit", true);
    }

    // One missile prefab for each field of MissileManager (two for each array).
    static void BuildMissiles(Transform managers)
    {
        var m = Add<MissileManager>("MissileManager", managers);
        // Reflection picks every public MissileManager field whose type is MissileObject or
        // MissileObject[]. For a single field named F, one prefab named F is made. For an array
        // field F, two prefabs are made, F_0 and F_1, and only F_1 gets AutoRotation. Any field
        // whose name starts with Boss produces boss missiles.
        foreach (var f in typeof(MissileManager).GetFields().Where(f => f.FieldType == typeof(MissileObject) || f.FieldType == typeof(MissileObject[])))
        {
            MissileObject Missile(string name)
            {
                var missile = Prefab<MissileObject>(name);
                missile.isBossMissile = name.StartsWith("Boss");
                missile.AutoRotation = name.EndsWith("_1");
                missile.RotSpeed = 720;
                // myTransform is filled in here, because the prefab never goes through Fill.
                missile.myTransform = missile.transform;
                Add<SpriteRenderer>("Body", missile.transform);
                return missile;
            }
            // The cast to object gives both branches of the conditional a common type, so one
            // SetValue call handles both array and single fields.
            f.SetValue(m, f.FieldType.IsArray ? (object)new[] { Missile(f.Name + "_0"), Missile(f.Name + "_1") } : Missile(f.Name));
        }
    }

    static void BuildSkills(Transform managers)
    {
        var skills = Fill(Add<SkillManager>("SkillManager", managers));
        // FlashImage is the blank child that Fill just created. It is hidden so the scene starts
        // without a flash.
        skills.FlashImage.gameObject.SetActive(false);
        // Makes a skill prefab named after the type T. A Body sprite and five Arrow sprites are
        // always added, even when T has no arrow fields. Reflection then sets Arrows, ArrowRenders
        // and thunders only on types that declare fields with those names. Fill runs last: because
        // it skips fields that are already set, the arrows and thunders are kept. Any other field
        // whose name matches an existing child reuses that child.
        Transform Skill<T>() where T : MonoBehaviour
        {
            var s = Prefab<T>(typeof(T).Name);
            Add<SpriteRenderer>("Body", s.transform);
            var arrows = Enumerable.Range(0, 5).Select(i => Add<SpriteRenderer>("Arrow_" + i, s.transform)).ToArray();
            foreach (var f in typeof(T).GetFields())
            {
                if (f.Name == "Arrows") f.SetValue(s, arrows.Select(a => a.transform).ToArray());
                if (f.Name == "ArrowRenders") f.SetValue(s, arrows);
                if (f.Name == "thunders") f.SetValue(s, new[] { Add<SpriteRenderer>("Thunder_0", s.transform).transform, Add<SpriteRenderer>("Thunder_1", s.transform).transform });
            }
            return Fill(s).transform;
        }
        // Eleven mob skill prefabs are made, the same count as the active-skill sprites,
        // descriptions and damage strings in BuildInfoPanel.
        skills.MobSkillPrefabs = new[] { Skill<Skill_R_6>(), Skill<Skill_R_8>(), Skill<Skill_Y_7>(), Skill<Skill_Y_10>(), Skill<Skill_G_6>(),
            Skill<Skill_G_7>(), Skill<Skill_G_10>(), Skill<Skill_BROWN_10>(), Skill<Skill_P_10>(), Skill<Skill_B_6>(), Skill<Skill_B_10>() };
        skills.BossSkillAtkall = Skill<Boss_Skill_Atkall>();
        skills.BossSkillAttackOne = Skill<Boss_Skill_AttackOne>();
        skills.BossDungeonAtkall = Skill<Boss_Dungeon_Atkall>();
        skills.BossDungeonStunAll = Skill<Boss_Dungeon_StunAll>();
        skills.PetAtkall = Skill<Pet_Atkall>();
        skills.PetStunAll = Skill<Pet_StunAll>();
    }

    /// <summary>
    /// Both heads are created at the root at fixed world positions. The two HP gauges are Filled
    /// images on the HUD, so Player.Look reports them as percentages.
    /// </summary>
    static void BuildFight(Transform managers, RectTransform hud)
    {
        var fight = Add<FightManager>("FightManager", managers);
        fight.playerHeadObj = Add<HeadObject>("PlayerHead", null);
        fight.playerHeadObj.transform.position = new Vector3(3.1f, 4f, 0);
        fight.BossHeadObj = Add<HeadObject>("BossHead", null);
        fight.BossHeadObj.transform.position = new Vector3(9f, 5f, 0);
        fight.EnemyPrefab = Entity<LivingEntity>("Enemy");
        fight.PlayerHPGage = Gauge("PlayerHPGage", hud);
        fight.BossHPGage = Gauge("BossHPGage", hud);
        fight.StageText = Add<Text>("StageText", hud);
    }

    // A fighter: the entity with its body, the point it is hit at and the point it shoots from.
    static T Entity<T>(string name) where T : LivingEntity
    {
        // A fighter prefab gets a Body sprite and two child points. SetParent with
        // worldPositionStays false makes the local positions relative to the entity: HitStandard
        // sits at (0, 0.5) and ShootPos at (0.5, 0.5).
        var e = Prefab<T>(name);
        Add<SpriteRenderer>("Body", e.transform);
        e.HitStandard = new GameObject("HitStandard").transform;
        e.HitStandard.SetParent(e.transform, false);
        e.HitStandard.localPosition = new Vector3(0, 0.5f, 0);
        e.ShootPos = new GameObject("ShootPos").transform;
        e.ShootPos.SetParent(e.transform, false);
        e.ShootPos.localPosition = new Vector3(0.5f, 0.5f, 0);
        return e;
    }

    // The bottom tab bar: five tabs, each opening its panel, and the dungeon panel.
    static UIPanels[] BuildTabs(Transform canvas)
    {
        var bar = Add<Toggles>("Toggles", canvas);
        var panels = Enumerable.Range(0, 5).Select(i => Add<UIPanels>("Panel_" + i, canvas)).ToArray();
        bar.TogglePanels = panels;
        // The dungeon panel is separate from the five tab panels and has no tab of its own.
        bar.DungeonPanel = Add<UIPanels>("DungeonPanel", canvas);
        bar.toggleImages = Blanks<Sprite>("TabSprite", 2);
        bar.toggles = new Toggle[5];
        bar.icons = new Graphic[5];
        bar.FadeInColor = Color.white;
        bar.FadeOutColor = Color.gray;
        for (int i = 0; i < 5; i++)
        {
            // The loop variable is copied before the lambda captures it. If i were captured
            // directly, every listener would see the loop's final value, 5, after the loop ends.
            int index = i;
            var toggle = Add<Toggle>("Tab_" + i, bar.transform);
            toggle.rectTransform().sizeDelta = new Vector2(150, 122);
            toggle.image = toggle.gameObject.AddComponent<Image>();
            // The listener ignores isOn and calls OnToggleChange with the tab's own index on every
            // change. Player.Tap flips isOn, which sends one such change event.
            toggle.onValueChanged.AddListener(isOn => bar.OnToggleChange(index));
            bar.toggles[i] = toggle;
            bar.icons[i] = Add<Image>("Icon", toggle.transform);
        }
        return panels;
    }

    // The field: gacha, card, monsters and their table, dictionary, info panel, new-monster popup.
    static void BuildField(UIPanels[] tabs, Transform canvas, Transform managers)
    {
        var gacha = Add<GachaManager>("GachaManager", canvas);
        // The click lambda captures the local gacha variable, so it needs no static instance.
        gacha.GachaButton = Button(canvas, "Gacha", () => gacha.DoGacha()).rectTransform();
        gacha.BridgeColor = Color.white;
        gacha.DisableColor = Color.gray;
        gacha.TempCardObj = Prefab<Image>("Card").transform;
        gacha.TempCardStartHead = Ui("CardStartHead", canvas);
        gacha.TempCardEndHead = Ui("CardEndHead", canvas);
        gacha.targetPositions = Enumerable.Range(0, 6).Select(i => Ui("CardTarget_" + i, canvas)).ToArray();
        // Six card targets are laid out in a row at y 300, with x = -250 + 100 * i: i = 0 gives
        // -250, i = 3 gives 50 and i = 5 gives 250.
        foreach (var (t, i) in gacha.targetPositions.Select((t, i) => (t, i))) t.anchoredPosition = new Vector2(-250 + 100 * i, 300);

        // Fill runs first, so CharacterHead, used below, is the blank child it created. The stars,
        // flash, close button and colours set after Fill replace the empty values Fill left in
        // those fields.
        var newPanel = Fill(Add<GetNewCharacterPanel>("NewCharacterPanel", canvas));
        newPanel.gameObject.AddComponent<Image>();
        newPanel.myStarBox = Stars(newPanel.transform);
        newPanel.WhiteAnimations = new Graphic[] { Add<Image>("WhiteFlash", newPanel.transform) };
        newPanel.buttons = new[] { Button(newPanel.transform, "NewCharacterClose", () => newPanel.SetDisable()) };
        newPanel.BGLightColors = RaceColors;
        // Sixty monster images are made. Each name uses the MobType member for i, or the number
        // itself if i has no named member. All of them start hidden.
        newPanel.GetNewChrList = Enumerable.Range(0, 60).Select(i => Add<Image>("NewMonster_" + (MobType)i, newPanel.CharacterHead).transform).ToArray();
        foreach (var t in newPanel.GetNewChrList) t.gameObject.SetActive(false);

        var mix = Add<MixManager>("MixManager", managers);
        // The monster table is read from MonsterTable.csv in the executable's folder.
        // File.ReadAllText throws if that file is missing, which stops Build at this point.
        mix.MonsterTable = new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "MonsterTable.csv")));
        mix.MonsterPrefab = Entity<Monster>("Monster");
        mix.getNewCharacterPanel = newPanel;
        var drag = Fill(Add<MixDragHandler>("MixDragHandler", tabs[0].transform));
        drag.GridBoxPrefab = Prefab<Image>("GridBox").rectTransform;

        var selection = Add<CharacterSelectionManager>("CharacterSelectionManager", managers);
        // Each dictionary box gets a Button so Player.Tap can press it as Dict_<type>. myIndex
        // keeps the box's position from 0 to 59.
        for (int i = 0; i < 60; i++)
        {
            var box = Add<DictionaryBox>("Dict_" + (MobType)i, tabs[0].transform);
            box.myIndex = i;
            box.gameObject.AddComponent<Button>();
        }
        selection.chrInfoPanel = BuildInfoPanel(canvas);
    }

    static CharacterInformationPanel BuildInfoPanel(Transform canvas)
    {
        var info = Add<CharacterInformationPanel>("CharacterInformation", canvas);
        info.myPanel = Add<UIPanels>("InfoPanel", info.transform);
        var panel = info.myPanel.transform;
        // Fill names the sell button after its field. Renaming it to Sell gives the tap command a
        // short, unique name.
        info.sellTap = Fill(Add<SellTap>("SellTap", panel));
        info.sellTap.SellButton.name = "Sell";
        info.sellTap.SellButton.onClick.AddListener(() => info.SellCharacter());
        Button(panel, "InfoClose", () => CharacterSelectionManager.Instance.SetOffCharacterInformationPanel());
        info.CBColors = RaceColors;
        info.RaceBGColors = RaceColors;
        // The sprite counts are 6 race backgrounds, 11 active skills, 14 passives and 6
        // sub-passives. The description arrays that follow match these counts.
        info.RaceBGSprites = Blanks<Sprite>("RaceBG", 6);
        info.Skill_Active_Sprites = Blanks<Sprite>("ActiveSkill", 11);
        info.Skill_Passive_Sprites = Blanks<Sprite>("PassiveSkill", 14);
        info.Skill_SubPassive_Sprites = Blanks<Sprite>("SubPassiveSkill", 6);
        info.Skill_Active_Info = new[] { "DROPS ON EVERY ENEMY", "STRIKES ONE ENEMY", "ARROW RAIN ON EVERY ENEMY", "THUNDER ON ONE ENEMY",
            "POISON SHOT", "ARROW TO ONE ENEMY", "POISON STONE", "STRIKES ONE ENEMY AND HEALS", "POISON BLADE", "SWING ON EVERY ENEMY", "CHARGE ON EVERY ENEMY" };
        info.Skill_Active_SkillDamage = new[] { "x1.2", "x2.3", "x1.2", "x2", "x1.5 POISON", "x1.5", "x3.5 + POISON", "x2.75", "POISON", "x1.2", "x2" };
        info.Skill_Active_SkillCoolTime = Enumerable.Repeat("", 11).ToArray();
        // Passive text 0 is fixed. Every later index i is labelled with PassiveType i + 1: for
        // example, i = 1 shows PASSIVE followed by the name of PassiveType value 2. The
        // sub-passive line below uses the same i + 1 shift.
        info.Skill_Passive_Info = Enumerable.Range(0, 14).Select(i => i == 0 ? "STUN IMMUNE" : "PASSIVE " + (PassiveType)(i + 1)).ToArray();
        info.Skill_SubPassive_Info = Enumerable.Range(0, 6).Select(i => "SUB PASSIVE " + (SubPassiveType)(i + 1)).ToArray();
        info.myStarBox = Stars(panel);
        // Fill runs after the explicit assignments, so it keeps them and puts only the remaining
        // blank fields under the inner panel, not under info's own object. Skill_1_IconImages and
        // ChracterList are assigned after Fill and replace the empty arrays it set.
        Fill(info, false, panel);
        info.Skill_1_IconImages = new[] { Add<Image>("Skill_1_Icon", panel) };
        info.ChracterList = Enumerable.Range(0, 60).Select(i => Add<Image>("InfoMonster_" + (MobType)i, panel).transform).ToArray();
        return info;
    }

    static StarBox Stars(Transform parent)
    {
        var box = Add<StarBox>("StarBox", parent);
        // Every star box holds six star images, named Star_0 to Star_5.
        box.Stars = Enumerable.Range(0, 6).Select(i => Add<Image>("Star_" + i, box.transform).transform).ToArray();
        return box;
    }

    static void BuildDungeons(Transform managers, Transform panel)
    {
        var dungeons = Add<DungeonManager>("DungeonManager", managers);
        dungeons.ButtonEnableColor = Color.white;
        dungeons.ButtonDisableColor = Color.gray;
        // The dungeon background is a root-level world object, not UI. It has three colours and
        // one sprite for each of its four layers, and it starts hidden.
        var background = Add<DungeonBackGround>("DungeonBackGround", null);
        background.colors = new[] { new Color(0.5f, 0.8f, 1f), new Color(1f, 0.6f, 0.6f), new Color(0.7f, 0.5f, 1f) };
        background.BG_First = new[] { Add<SpriteRenderer>("BG_First", background.transform) };
        background.BG_Second = new[] { Add<SpriteRenderer>("BG_Second", background.transform) };
        background.BG_Third = new[] { Add<SpriteRenderer>("BG_Third", background.transform) };
        background.BG_Fourth = new[] { Add<SpriteRenderer>("BG_Fourth", background.transform) };
        background.gameObject.SetActive(false);
        dungeons.dungeonBackGround = background;
        string[] names = { "SLIME CAVE", "FIRE NEST", "STONE HALL" };
        dungeons.DungeonColumns = new DungeonColumn[3];
        dungeons.PetArray = new DungeonPet[3];
        var pets = new GameObject("Pets").transform;
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            var row = Add<DungeonColumn>("Dungeon_" + i, panel);
            row.myIndex = i;
            row.myName = names[i];
            // The button for row i starts dungeon index, a copy of i, so each of the three buttons
            // starts its own dungeon.
            row.myButton = Button(row.transform, "DungeonFight_" + i, () => DungeonManager.Instance.StartDungeon(index));
            row.ButtonImage = row.myButton.image;
            // Fill runs after myButton and ButtonImage are set, so it only fills the row's other
            // unset fields.
            Fill(row);
            dungeons.DungeonColumns[i] = row;
            var pet = Add<DungeonPet>("Pet_" + (PetType)i, pets);
            pet.myType = (PetType)i;
            // Pets are spaced two units apart: x offsets -2, 0 and 2 for indices 0, 1 and 2. They
            // sit under one root object and start hidden.
            pet.myXOffset = -2f + i * 2f;
            Add<SpriteRenderer>("Body", pet.transform);
            pet.gameObject.SetActive(false);
            dungeons.PetArray[i] = pet;
        }
    }

    static void BuildArtifacts(Transform managers, Transform panel, Transform hud)
    {
        var artifacts = Add<ArtifactManager>("ArtifactManager", managers);
        artifacts.TotemColumns = new TotemColumn[15];
        for (int i = 0; i < 15; i++)
        {
            int index = i;
            // Row i is stored at index i and given type i, so a row's array index and its
            // myTotemColumnType value are always the same. ArtifactManager relies on this when it
            // turns a button index into a row type.
            var row = Add<TotemColumn>("Totem_" + (myTotemColumnType)i, panel);
            row.myType = (myTotemColumnType)i;
            foreach (var n in new[] { "Level Text", "Ability Text", "Cost Text" }) Add<Text>(n, row.transform);
            // Each buy button passes its copied index to BuyTotem, through
            // ArtifactManager.Instance at tap time.
            row.ButtonImage = Button(row.transform, "BuyTotem_" + (myTotemColumnType)i, () => ArtifactManager.Instance.BuyTotem(index)).image;
            artifacts.TotemColumns[i] = row;
        }
        artifacts.UpgradeColumns = new UpgradeColumn[6];
        for (int i = 0; i < 6; i++)
        {
            int index = i;
            // Here Fill runs before myType is set. The type is a value-type field, which Fill
            // never changes anyway.
            var row = Fill(Add<UpgradeColumn>("Upgrade_" + (UpgradeColumnType)i, panel));
            row.myType = (UpgradeColumnType)i;
            Button(row.transform, "BuyUpgrade_" + (UpgradeColumnType)i, () => ArtifactManager.Instance.BuyUpgrade(index));
            artifacts.UpgradeColumns[i] = row;
        }
        // On the HUD, so its gems keep coming whichever tab is open.
        var dia = Fill(Add<DiaTotem>("DiaTotem", hud));
        // The progress bar is made a Filled image, so Player.Look lists it as a percentage.
        dia.ProgressBar.type = Image.Type.Filled;
        dia.RewardTexts = Enumerable.Range(0, 3).Select(i => Add<Text>("DiaReward_" + i, dia.transform)).ToArray();
        // Each of the three reward texts gets its own Coin image as a child, in the same order as
        // RewardTexts.
        dia.RewardTextsCoinImages = dia.RewardTexts.Select(t => Add<Image>("Coin", t.transform)).ToArray();
        foreach (var t in dia.RewardTexts) t.text = "+DIA";
        artifacts.diaTotem = dia;
    }

    // The reward creature with the three loot heads.
    static void BuildRewards(Transform canvas)
    {
        var rewards = Add<RewardActionManager>("RewardActionManager", canvas);
        var creature = Button(canvas, "RewardCreature", () => RewardActionManager.Instance.ShowMonsterVideo());
        Add<Text>("Text", creature.transform).text = "REWARD!";
        rewards.MobObject = creature.rectTransform();
        Transform Head(string name)
        {
            // Each loot head is a UI object under the canvas holding ten drop items, each with an
            // Image and a Rigidbody2D.
            var head = Ui(name, canvas);
            for (int i = 0; i < 10; i++)
            {
                var item = Add<RewardDropItems>(name + "Item_" + i, head);
                item.gameObject.AddComponent<Image>();
                item.gameObject.AddComponent<Rigidbody2D>();
            }
            return head;
        }
        rewards.RewardGoldHead = Head("RewardGold");
        rewards.RewardDiaHead = Head("RewardDia");
        rewards.RewardPotionHead = Head("RewardPotion");
    }

    // The tutorial panels; their "next" buttons walk steps 2, 3, 4 and complete it.
    static void BuildTutorial(Transform canvas)
    {
        var tutorial = Add<TutorialManager>("TutorialManager", canvas);
        tutorial.HideToggleOnTutorial = Ui("HideToggleOnTutorial", canvas);
        // The first tutorial panel holds only the hand text and has no NEXT button. The buttons
        // start on panel 2.
        tutorial.Tutorial_1_Panel = Ui("Tutorial_1_Panel", tutorial.transform);
        tutorial.Tutohand_1_Text = Add<Text>("Tutohand_1_Text", tutorial.Tutorial_1_Panel);
        tutorial.Tutorial_2_Panel = Ui("Tutorial_2_Panel", tutorial.transform);
        Add<Text>("Text", Button(tutorial.Tutorial_2_Panel, "Tuto2Next", () => tutorial.DoTutorial(2)).transform).text = "NEXT";
        tutorial.Tutorial_3_Panel = Ui("Tutorial_3_Panel", tutorial.transform);
        Add<Text>("Text", Button(tutorial.Tutorial_3_Panel, "Tuto3Next", () => tutorial.DoTutorial(3)).transform).text = "NEXT";
        tutorial.Tutorial_4_Panel = Ui("Tutorial_4_Panel", tutorial.transform);
        Add<Text>("Text", Button(tutorial.Tutorial_4_Panel, "Tuto4Next", () => tutorial.OnCompleteTutorial()).transform).text = "NEXT";
        // Hint i lives in step i's panel, so hiding the panels hides the hints.
        tutorial.TutorialChilds = new[] { tutorial.Tutorial_1_Panel, tutorial.Tutorial_2_Panel, tutorial.Tutorial_3_Panel, tutorial.Tutorial_4_Panel }
            .Select((panel, i) => Ui("TutorialHint_" + i, panel)).ToArray();
        // The hand lives under the first hint, so it shows and hides together with that hint and
        // with the first panel.
        var hand = Add<TutoHand>("TutoHand", tutorial.TutorialChilds[0]);
        hand.myImage = hand.gameObject.AddComponent<Image>();
        hand.HandSprites = Blanks<Sprite>("Hand", 2);
    }

    // ---- building blocks ----

    static T Add<T>(string name, Transform parent) where T : Component
    {
        // The object gets a RectTransform when T is a Graphic or Selectable, or when the parent is
        // already a RectTransform. For example, Add<Text> is always UI, while
        // Add<SpriteRenderer>("Body", entity) under a plain transform is not.
        bool ui = typeof(Graphic).IsAssignableFrom(typeof(T)) || typeof(Selectable).IsAssignableFrom(typeof(T)) || parent is RectTransform;
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        // A Transform cannot be added as a component, so for T = Transform the object's own
        // transform is returned. When Ui asks for a RectTransform under a plain parent,
        // AddComponent supplies it.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    static RectTransform Ui(string name, Transform parent) => Add<RectTransform>(name, parent);

    /// <summary>
    /// A prefab is created with no parent and then handed to EngineLoop.MakePrefab.
    /// </summary>
    static T Prefab<T>(string name) where T : Component
    {
        var c = Add<T>(name, null);
        EngineLoop.MakePrefab(c.gameObject);
        return c;
    }

    /// <summary>
    /// This is a plain cast, so it throws InvalidCastException for a component whose transform is
    /// not a RectTransform. Every caller in this file uses it on UI objects.
    /// </summary>
    static RectTransform rectTransform(this Component c) => (RectTransform)c.transform;

    static Button Button(Transform parent, string name, UnityAction onClick)
    {
        var b = Add<Button>(name, parent);
        // The Image becomes the button's target graphic.
        b.image = b.gameObject.AddComponent<Image>();
        b.onClick.AddListener(onClick);
        return b;
    }

    static Image Gauge(string name, Transform parent)
    {
        var i = Add<Image>(name, parent);
        i.type = Image.Type.Filled;
        return i;
    }

    /// <summary>
    /// Each blank asset is named after the given name and its index. For example,
    /// Blanks&lt;Sprite&gt;("Hand", 2) gives Hand_0 and Hand_1.
    /// </summary>
    static T[] Blanks<T>(string name, int n) where T : Object, new() =>
        Enumerable.Range(0, n).Select(i => new T { name = name + "_" + i }).ToArray();

    // Gives each unset public object field a blank child named after the field (or a blank prefab,
    // or a blank asset); arrays, lists and strings left unset become empty, as the engine loads them.
    static T Fill<T>(T c, bool asPrefabs = false, Transform under = null) where T : Component
    {
        // Only public instance fields are visited. Value-type fields such as ints, floats and
        // colours box to non-null values, so the first check always skips them and only reference
        // fields can be filled.
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector), false)) continue;
            var type = f.FieldType;
            object value = null;
            if (type == typeof(string)) value = "";
            else if (type.IsArray) value = System.Array.CreateInstance(type.GetElementType(), 0);
            else if (type.IsGenericType) value = System.Activator.CreateInstance(type);
            else if (type == typeof(Sprite) || type == typeof(AudioClip)) value = System.Activator.CreateInstance(type);
            else if (type == typeof(GameObject)) value = Ui(f.Name, under ?? c.transform).gameObject;
            else if (typeof(Transform).IsAssignableFrom(type) || typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type)
                || type == typeof(SpriteRenderer) || type == typeof(AudioSource) || type == typeof(TextMeshPro))
            {
                var parent = under ?? c.transform;
                // Outside prefab mode, a child that already has the field's name is reused, so a
                // field named like a child that was built earlier is wired to that child.
                var existing = asPrefabs ? null : parent.Find(f.Name);
                var go = existing != null ? existing.gameObject : Add<Transform>(f.Name, asPrefabs ? null : parent).gameObject;
                if (asPrefabs) EngineLoop.MakePrefab(go);
                // A Transform field takes the object's transform. A RectTransform field adds one.
                // Any other type reuses a component already on the object or adds one. Graphic
                // itself is abstract, so fields declared as Graphic get an Image.
                value = type == typeof(Transform) ? go.transform : type == typeof(RectTransform) ? go.AddComponent<RectTransform>()
                    : go.GetComponent(type) ?? go.AddComponent(type == typeof(Graphic) ? typeof(Image) : type);
                // A new Selectable with no target graphic gets an Image as its graphic.
                if (value is Selectable s && s.targetGraphic == null) s.image = go.AddComponent<Image>();
            }
            // Naming the component also names its object after the field.
            if (value is Object o) o.name = f.Name;
            if (value != null) f.SetValue(c, value);
        }
        return c;
    }
}

// What the two scenes hold, and the prefabs and references whose components matter (the rest is
// filled generically in Scenes.Fill).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static IEnumerable<Type> GameTypes(Func<Type, bool> match)
	{
		return game.GetTypes().Where(t => !t.IsAbstract && !t.IsGenericType && match(t)).OrderBy(t => t.Name);
	}

	static void MainMenuScene()
	{
		Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
		Add<GameUtilities>();
		Add<AudioController>();
		var ui = Add<UIManager>("UI");
		var options = Add<MenuOptionsWindow>(null, ui.transform);
		options.gameObject.SetActive(false);
		Wire(options, "Show", ui.transform, "Options");
		Add<MainMenuMusicController>();
		Wire(Add<Disclaimer>(), "Close");
		Add<TechnicalInfo>();
		Add<Logo>();
		Add<MainMenu>();
	}

	static void GameScene()
	{
		var cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraController), typeof(Screener));
		cam.transform.position = new Vector3(0, 0, -10);
		singletons.Add(cam.GetComponent<CameraController>());
		// Moves snap to whole pixels, at 100 pixels a unit.
		Set(cam.GetComponent<CameraController>(), "_pixelLockedPPU", 100f);
		Add<AudioController>().musicPlaylist.Add("game_theme");
		foreach (var type in new[] { typeof(GameUtilities), typeof(SceneFadeInOut), typeof(TouchController), typeof(BasementFogFX),
			typeof(PersistanceManager), typeof(City), typeof(Profile), typeof(InspectionManager), typeof(StatisticsTracker),
			typeof(CharacterFactory), typeof(CellFactory), typeof(DecorBuilder), typeof(EffectsManager), typeof(AnimationManager),
			typeof(CharacterAvatarsGenerator), typeof(EmployeeManager), typeof(NotificationManager), typeof(NotificationPanel),
			typeof(ContextMenuController), typeof(MusicController), typeof(AmbienceMusicController), typeof(PauseWindowController),
			typeof(GameOverScreen), typeof(GameWinScreen), typeof(ErrorWatchdog), typeof(DebugInterface), typeof(GroundSetup),
			typeof(BackgroundLayerComposer), typeof(ParallaxEffect) })
			singletons.Add(Obj(type.Name, null, type).GetComponent(type));
		// The debug interface's views start hidden; the control view's buttons change the resolution and take a
		// screenshot, the info view holds the labels.
		var debug = singletons.OfType<DebugInterface>().First();
		debug.controlView = Obj("controlView", debug.transform, typeof(Image));
		debug.infoView = Obj("infoView", debug.transform, typeof(Image));
		Wire(debug, "SetRecordResolution", debug.controlView.transform);
		Wire(cam.GetComponent<Screener>(), "SaveCameraToPNG", debug.controlView.transform);
		foreach (var label in new[] { "inspectionLevel", "copsCount", "bribeAmount", "inspectionTime" })
			Set(debug, label, Label(debug.infoView.transform, label, ""));
		debug.controlView.SetActive(false);
		debug.infoView.SetActive(false);
		// Decor on empty cells and decor rooms: a middle one on one cell in five, a bottom one on one in four.
		var decor = singletons.OfType<DecorBuilder>().First();
		Set(decor, "decorChance", 0.5f);
		Set(decor, "middleDecorChance", 0.4f);
		Set(decor, "bottomDecorChance", 0.5f);
		var nav = Obj("NavigationBar", null, typeof(NavScrollbar), typeof(NavigationBar)).GetComponent<NavigationBar>();
		// The bar follows the camera; moving it (a click on a district cell) moves the camera.
		nav.analogControl = true;
		nav.GetComponent<Scrollbar>().onValueChanged.AddListener(nav.MoveCameraToDistrict);
		singletons.Add(nav);
		// Closed until a selection offers an action.
		var action = Obj("RoomActionButton", null, typeof(Button), typeof(Animator), typeof(CanvasGroup));
		action.GetComponent<Button>().interactable = false;
		Obj("label", action.transform, typeof(Text));
		action.AddComponent<RoomActionButton>();

		var ui = Add<UIManager>("UI");
		foreach (var type in GameTypes(t => typeof(Window).IsAssignableFrom(t) && !game.GetTypes().Any(s => s.BaseType == t)))
		{
			var window = (Window)Obj(type.Name, ui.transform, type).GetComponent(type);
			window.gameObject.SetActive(false);
		}
		var pause = singletons.OfType<PauseWindowController>().First();
		var pauseWindow = ui.GetWindow<PauseWindow>().transform;
		foreach (var method in new[] { "Continue", "MainMenu", "Quit" })
			Wire(pause, method, pauseWindow);
		Wire(ui.GetWindow<GameOptionsWindow>(), "Show", pauseWindow, "Options");
		Wire(pause, "Pause", ui.transform);
		var city = singletons.OfType<City>().First();
		Wire(city, "ShowDistrictManagement", ui.transform);
		Wire(city, "ShowTruckManagement", ui.transform);
		Wire(ui.GetWindow<StaffManagementWindow>(), "Show", ui.transform, "ShowStaffManagement");
	}

	/// <summary> An Image with a Text child, as the labels whose parent is tinted. </summary>
	static Text Label(Transform parent, string name, string text)
	{
		var label = Child<Text>(Obj(name + "Backing", parent, typeof(Image)).transform, name);
		label.text = text;
		return label;
	}

	static readonly Dictionary<string, Func<Component, object>> Refs = new Dictionary<string, Func<Component, object>>
	{
		["Disclaimer.disclaimerCaption"] = c => Label(c.transform, "disclaimerCaption", "disclaimer_caption"),
		["Disclaimer.disclaimerText"] = c => Label(c.transform, "disclaimerText", "disclaimer_text"),
		["Logo.image"] = c => Movie(c),
		["MenuOptionsWindow.x2scale"] = c => X2Scale((MenuOptionsWindow)c),
		// The volumes start full.
		["MenuOptionsWindow.soundsVolume"] = c => Volume(c, "soundsVolume"),
		["MenuOptionsWindow.musicVolume"] = c => Volume(c, "musicVolume"),
		["BaseManagementWindow.lastSort"] = c => "name",
		["City.districtViewPrefab"] = c => Prefab("District", typeof(DistrictView)),
		["City.truckViewPrefab"] = c => Truck(),
		["CharacterFactory.character"] = c => Character(),
		["ContextMenuController.composerBase"] = c => GameTypes(t => typeof(IViewComposer).IsAssignableFrom(t) && typeof(Component).IsAssignableFrom(t)).Select(Item).ToArray(),
		["RoomContextView.roomDataComposers"] = c => GameTypes(t => t.Name.EndsWith("RoomDataPanel")).Select(t => PanelButtons(Item(t), c)).ToArray(),
		["RoomContextView.layoutInflator"] = c => Obj("layoutInflator", c.transform, typeof(BaseContainer)),
		["RoomUpgradesWindow.containerObject"] = c => Obj("containerObject", c.transform, typeof(BaseContainer)),
		["RoomShopWindow.roomDataComposers"] = c => GameTypes(t => t.Name.EndsWith("RoomDescPanel")).Select(Item).ToArray(),
		// The electricity label is shown and hidden with its backing.
		["RoomShopWindow.descElcBacking"] = c => ((Text)Get(c, "descElcText")).transform.parent.GetComponent<Image>(),
		["HireWindow.itemPrefab"] = Item<HireWindowItem>,
		["HireWindow.hireWindowItemNext"] = Item<HireWindowItemNext>,
		["StaffManagementWindow.itemPrefab"] = Item<StaffMangementInfoItem>,
		["AttackWindow.itemPrefab"] = Item<AttackWindowItem>,
		["MoveCharactersWindow.itemPrefab"] = Item<MoveCharactersWindowItem>,
		["DistrictManagementWindow.itemPrefab"] = Item<DistrictManagementItem>,
		["TruckManagementWindow.itemPrefab"] = Item<TruckManagementItem>,
		["RoomShopWindow.itemPrefab"] = c => OnClick<RoomShopItem>(Item(typeof(RoomShopItem))),
		["TruckShopWindow.item"] = Item<TruckShopWindowItem>,
		["RoomUpgradesWindow.roomUpgradesItem"] = Item<RoomUpgradeShopItem>,
		["RoomUpgradesWindow.upgradePropertyView"] = Item<UpgradedPropertyView>,
		["NotificationManager.notificationPrefab"] = c => Prefab("Notification", typeof(Notification), typeof(AutoDestroy)),
		["NotificationManager.UINotificationPrefab"] = c => Prefab("UINotification", typeof(UINotification), typeof(AutoDestroy)),
		["NotificationManager.notificationStyles"] = c => Enum.GetValues(typeof(NotificationStyle)).Cast<NotificationStyle>()
			.Select(style => new NotificationStyleDesc { style = style, back = Color.white, imgBack = Color.white }).ToArray(),
		["EffectsManager.dustFX"] = c => Prefab("dustFX", typeof(AutoDestroy)),
		["NotificationPanel.basicNotification"] = Item<BasicNotification>,
		["NotificationPanel.timerNotification"] = Item<TimerNotification>,
		["NavigationBar.districtCellPrefab"] = c => OnClick<DistrictCell>(Prefab("DistrictCell", typeof(LayoutElement), typeof(Button), typeof(DistrictCell))),
		["GroundSetup.goundSprite"] = c => Sprite(c, "ground"),
		["DecorBuilder.views"] = c => DecorViews(),
		["DecorBuilder.roomViews"] = c => RoomViews(),
		["DecorBuilder.decorStyles"] = c => new[] { new DecorStyle { middleDecors = new[] { SpriteBase.GetSprite("decor_middle") }, bottomDecors = new[] { SpriteBase.GetSprite("decor_bottom") } } },
		["DecorBuilder.storagableCellViewPrefab"] = c => Prefab("StoragableCellView", typeof(SpriteRenderer)),
		["AnimationManager.animationOverridesBase"] = c => Skins().Select(s => new AnimatorOverrideController { name = s }).ToList(),
		["CharacterAvatarsGenerator.avatarPrefab"] = c => Prefab("Avatar", typeof(Image), typeof(CharacterAvatar)),
		["CharacterAvatarsGenerator.avatarParts"] = c => PerSkin(c, "avatarParts"),
		["CharacterAvatarsGenerator.singleAvatars"] = c => PerSkin(c, "singleAvatars"),
		["DistrictView.moveButton"] = c => Wire(c, "MoveHereClicked"),
		["DistrictView.attackButton"] = c => Wire(c, "OnAttackClicked"),
		["TruckContextView.items"] = c => GoodsToggles((TruckContextView)c),
	};

	/// <summary> Buttons named after their field that call a method of their owner, as the editor wires them. </summary>
	static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
	{
		["MenuOptionsWindow.nextLanguage"] = "NextLanguage",
		["MenuOptionsWindow.prevLanguage"] = "PreviousLanguage",
		["MenuOptionsWindow.plusResolution"] = "NextAllowedResolution",
		["MenuOptionsWindow.minusResolution"] = "PreviousAllowedResolution",
		["RoomShopWindow.placeButton"] = "PlaceSelectedRoom",
		["RoomUpgradesWindow.installButton"] = "OnBuy",
		["RoomUpgradesWindow.removeButton"] = "OnRemove",
		["EmployeeManager.freeEmployeeSelectionButton"] = "SelectCurrentlyUnassignedEmployee",
		["HireWindow.rerollButton"] = "Reroll",
		["MoveCharactersWindow.actionButton"] = "MoveClicked",
		["CharacterContextView.fireButton"] = "Fire",
		["DistrictManagementWindow.applyButton"] = "OnApplyClick",
		["DistrictManagementWindow.selectAllButton"] = "SelectAll",
		["DistrictManagementWindow.selectNoneButton"] = "SelectNone",
	};

	/// <summary> A prefab of that class, named after it. </summary>
	static GameObject Item(Type type)
	{
		return Prefab(type.Name, type);
	}

	static object Item<T>(Component owner)
	{
		return Item(typeof(T));
	}

	/// <summary>
	/// The table's sort headers call Sort with their column's tag, as the editor wires them: the tag is the
	/// key that the window's sortingButtons (made when it first opens) gives the pressed button.
	/// </summary>
	static void SortHeaders(BaseManagementWindow window)
	{
		var sort = window.GetType().GetMethod("Sort", new[] { typeof(string) });
		for (var t = window.GetType(); sort != null && t != typeof(BaseManagementWindow); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(Button)))
			{
				var button = (Button)f.GetValue(window);
				button.onClick.AddListener(() =>
				{
					var headers = (Dictionary<string, Button>)Get(window, "sortingButtons");
					var tag = headers.FirstOrDefault(h => h.Value == button).Key;
					if (tag != null)
						sort.Invoke(window, new object[] { tag });
				});
			}
	}

	static FieldInfo Field(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
	}

	static object Get(object target, string field)
	{
		return Field(target, field)?.GetValue(target);
	}

	static void Set(object target, string field, object value)
	{
		Field(target, field).SetValue(target, value);
	}

	/// <summary> The object's own button or toggle calls the method, as the editor wires it. </summary>
	static GameObject OnClick(GameObject go, Component target, string method)
	{
		var relay = go.AddComponent<Relay>();
		relay.target = target;
		relay.method = method;
		return go;
	}

	static GameObject OnClick<T>(GameObject item) where T : Component
	{
		return OnClick(item, item.GetComponent<T>(), "OnClick");
	}

	/// <summary> A room panel's upgrade and demolish buttons act on the room view's room; the storage's clean button on the panel. </summary>
	static GameObject PanelButtons(GameObject panel, Component view)
	{
		var composer = panel.GetComponent<SimpleTypedPannelComposer>();
		foreach (var f in composer.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Button)))
			OnClick(((Button)f.GetValue(composer)).gameObject, f.Name == "cleanButton" ? composer : view,
				f.Name == "cleanButton" ? "OnCleanButtonClicked" : f.Name.StartsWith("upgrade") ? "OnUpgradeClicked" : "OnRemoveClicked");
		return panel;
	}

	/// <summary> The x2 toggle sets the pixel scale when it changes. </summary>
	static Toggle X2Scale(MenuOptionsWindow window)
	{
		var toggle = Child<Toggle>(window.transform, "x2scale");
		toggle.onValueChanged.AddListener(window.SetX2Scale);
		return toggle;
	}

	/// <summary> The goods toggles (in the view) copy their states to the truck when one changes. </summary>
	static Toggle[] GoodsToggles(TruckContextView owner)
	{
		var toggles = (Toggle[])Default(typeof(Toggle[]), "items", ((GameObject)Get(owner, "view")).transform, 0);
		foreach (var toggle in toggles)
			OnClick(toggle.gameObject, owner, "OnToggleClicked");
		return toggles;
	}

	static Slider Volume(Component owner, string name)
	{
		var slider = Child<Slider>(owner.transform, name);
		slider.value = 1;
		return slider;
	}

	static RawImage Movie(Component owner)
	{
		var image = Child<RawImage>(owner.transform, "image");
		image.texture = new MovieTexture();
		return image;
	}

	static SpriteRenderer Sprite(Component owner, string name)
	{
		var renderer = Child<SpriteRenderer>(owner.transform, name);
		renderer.sprite = SpriteBase.GetSprite(name);
		return renderer;
	}

	static IEnumerable<string> Skins()
	{
		return Resources.LoadAll<DataContainer<CharacterData>>("Settings/CharacterSettings/").Select(d => d.GetData().characterSkin).Distinct();
	}

	static GameObject Truck()
	{
		var truck = Prefab("Truck", typeof(BoxCollider), typeof(TruckView));
		// Low, around the truck's feet: a click at its position reaches it, one at the middle of the
		// garage it stands in reaches the garage.
		truck.GetComponent<BoxCollider>().center = new Vector3(0, 0.05f, 0);
		truck.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.2f, 0.2f);
		return truck;
	}

	/// <summary> The character: moves, animates, fights (a trigger collider) and is clicked (a box collider). </summary>
	static GameObject Character()
	{
		var go = Prefab("Character", typeof(BoxCollider), typeof(BoxCollider), typeof(Character2dAnimator), typeof(CharacterStateMachine), typeof(Character), typeof(Fighter));
		var body = go.GetComponents<BoxCollider>()[0];
		body.center = new Vector3(0, 0.15f, 0);
		body.size = new Vector3(0.2f, 0.3f, 0.2f);
		// On the same object, so that its OnTriggerEnter finds the other Fighter; deep enough in z to
		// reach the bodies, which stand at z -1 indoors and 1 outdoors.
		var fight = go.GetComponents<BoxCollider>()[1];
		fight.isTrigger = true;
		fight.center = new Vector3(0, 0.15f, 0);
		fight.size = new Vector3(0.3f, 0.3f, 2.2f);
		Set(go.GetComponent<Fighter>(), "fightCollider", fight);
		return go;
	}

	/// <summary> An entry per character skin, with a placeholder sprite for each of its sprites. </summary>
	static System.Collections.IList PerSkin(Component owner, string field)
	{
		var list = (System.Collections.IList)Activator.CreateInstance(Field(owner, field).FieldType);
		foreach (var skin in Skins())
		{
			var entry = Activator.CreateInstance(list.GetType().GetGenericArguments()[0], true);
			Set(entry, "type", skin);
			Sprites(entry, skin);
			list.Add(entry);
		}
		return list;
	}

	static void Sprites(object target, string name)
	{
		foreach (var f in target.GetType().GetFields())
			if (f.FieldType == typeof(Sprite))
				f.SetValue(target, SpriteBase.GetSprite(name + "_" + f.Name));
			else if (f.FieldType == typeof(List<Sprite>))
				f.SetValue(target, new List<Sprite> { SpriteBase.GetSprite(name + "_" + f.Name) });
			else if (f.FieldType.Assembly == game && f.FieldType.IsClass && f.FieldType != typeof(string))
			{
				f.SetValue(target, Activator.CreateInstance(f.FieldType, true));
				Sprites(f.GetValue(target), name);
			}
	}

	/// <summary> The views DecorBuilder places by name. </summary>
	static List<GameObject> DecorViews()
	{
		var views = new List<GameObject>();
		var bar = Prefab("progressBar");
		Obj("bar", bar.transform, typeof(Slider), typeof(SlicedProgressBar));
		views.Add(bar);
		views.Add(Prefab("buildingProgress", typeof(CellProgressView)));
		var ground = Prefab("groundCell", typeof(BoxCollider), typeof(GroundCellView));
		ground.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0);
		views.Add(ground);
		views.Add(Prefab("entranceDoor", typeof(EntranceDoor)));
		views.Add(Prefab("visibleCell", typeof(SpriteRenderer)));
		views.Add(Prefab("fogView", typeof(SpriteRenderer)));
		views.Add(Prefab("roomSelection", typeof(Image)));
		foreach (var name in new[] { "charMood", "charSelection", "slideDoorView", "buildingDecor" })
			views.Add(Prefab(name));
		for (int size = 1; size <= Resources.LoadAll<DataContainer<RoomData>>("Settings/RoomSettings/").Max(d => d.GetData().size); size++)
		{
			views.Add(Prefab("roomShadow" + size));
			views.Add(Prefab("roomLamp" + size, typeof(Animator)));
		}
		return views;
	}

	/// <summary> A room view per RoomData.viewName, with a device per upgrade viewName. </summary>
	static List<GameObject> RoomViews()
	{
		var views = new List<GameObject>();
		foreach (var data in Resources.LoadAll<DataContainer<RoomData>>("Settings/RoomSettings/").Select(d => d.GetData()))
		{
			var view = Prefab(data.viewName, typeof(RoomViewController));
			Set(view.GetComponent<RoomViewController>(), "upgradeDevices", data.availabaleUpgrades
				.Select(u => Obj(u.viewName, view.transform, typeof(SpriteRenderer), typeof(Animator))).ToList());
			views.Add(view);
		}
		return views;
	}
}

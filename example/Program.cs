/*
 * Acts as the Unity player for the game's code. Main picks the platform from the first argument,
 * and Build creates the dress-up scene and the ads objects. Each line of standard input then runs
 * as one command, and Print writes out the object tree at the end. The Parts and Tabs tables drive
 * the wiring, done by reflection on public fields. Tap and Set reach a scene component through
 * Find, so they only work after Build or a scene load has created that component.
 */
using System;
using System.Linq;
using System.Reflection;
using AlneZo;
using AndroidDevice;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. It builds in code the objects that the scenes hold,
/// wires their public fields, runs frames and delivers taps read from standard input, then prints
/// the scene.
/// </summary>
public static class Host
{
	/// <summary>
	/// Also sets the button rows: childCount / ItemsPerKind uses integer division. On the accessory
	/// tab, Shoes finds 1 child (the Scrollbar), giving row 0. NeckLess finds 9, giving row 150.
	/// Earring finds 17, giving row 300.
	/// </summary>
	private const int ItemsPerKind = 8;

	// Per kind of item: DollClothChanger's slot, basement, prefab and button fields, ArrayManager's
	// sprite array, the group the slot sits in, the tool tab its buttons are on, the scene's own
	// outfit (-1: none) and where the slot sits on the doll.
	private static readonly (string slot, string basement, string prefab, string buttons, string sprites, string group, int tab, int worn, float x, float y)[] Parts =
	{
		("Dress", "DressBasement", "dressprefabs", "dressButtonPos", "dressArray", "DressArrange", 0, 0, 0, 200),
		("Top", "TopBasement", "topprefabs", "topButtonPos", "topArray", "TopJeansArrange", 1, 6, 0, 300),
		("Jeans", "JeansBasement", "jeansprefab", "jeansbuttonPos", "jeansArray", "TopJeansArrange", 1, 0, 0, 0),
		("Hair", "HairBasement", "hairprefab", "hairbuttonPos", "hairArray", "Doll", 2, 5, 0, 600),
		("Shoes", "ShoesBasement", "shoesprefab", "shoesbuttonPos", "shoesArray", "ShoesArrange", 3, 1, 0, -300),
		("NeckLess", "NeckLessBasement", "necklessprefab", "necklessbuttonPos", "necklessArray", "Doll", 3, -1, 0, 450),
		("Earring", "EairringBasement", "earringprefab", "earringbuttonPos", "earringArray", "Doll", 3, -1, 60, 550),
		("Mic", "MicBasement", "micprefab", "micbuttonPos", "micArray", "Doll", 4, 3, -200, 300),
		("Guitar", "GuitarBasement", "guitarprefab", "guitarbuttonPos", "guitarArray", "Doll", 4, 0, 200, 200),
	};

	/// <summary>
	/// Parts' tab numbers index this array. Only tab 0 starts active.
	/// </summary>
	private static readonly string[] Tabs = { "DressTab", "TopJeansTab", "HairTab", "AccessoryTab", "MusicTab" };

	public static void Main(string[] args)
	{
		// Enum.Parse takes a member name such as Android. The default LinuxEditor counts as an
		// editor in Application.isEditor.
		Application.platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.LinuxEditor;
		Build();
		string line;
		// Runs until end of input, so Print sees the state after every command.
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
		Print();
	}

	/// <summary>
	/// Builds the dress-up screen with its cross-promo banner and the ads objects, activates them and
	/// runs the first frame, as the player does before a person can tap.
	/// </summary>
	public static void Build()
	{
		LoadScene(PlayerManagment.SceneNames.DressUpScene.ToString());
		// The ads root stays inactive while its children are added. Unity runs Awake on
		// activation, so every ads component is in place before any of them wakes.
		GameObject ads = Make("PhoenixAds", null);
		ads.SetActive(false);
		ads.AddComponent<PhoenixAds>();
		Make("GoogleAdsScript", ads).AddComponent<GoogleAdsScript>();
		Make("FacebookAdsScript", ads).AddComponent<FacebookAdsScript>();
		Make("PhoenixAndroidPermission", ads).AddComponent<PhoenixAndroidPermission>();
		// One tool at (100, 100); CommonScript records this position at Start.
		Make("CommonScript", ads).AddComponent<CommonScript>().Tools = new[] { Make("Tool", ads, 100, 100) };
		GameObject adblock = Make("AdblockPopup", ads);
		// The popup panels start hidden; ShowAdblockPopUp activates them.
		adblock.AddComponent<PhoenixAdblock>().PhoenixAdblockPanel = Make("Panel", adblock, 0, 0, false);
		GameObject paused = Make("AdsPausedPopup", ads);
		paused.AddComponent<PhoenixAdblockActivated>().PhoenixAdblockActivatedPanel = Make("Panel", paused, 0, 0, false);
		ads.SetActive(true);
		Player.Frame();
	}

	/// <summary>Loads the scene; the dress-up scene's objects are built again, as Unity loads them.</summary>
	private static void LoadScene(string name)
	{
		SceneManager.LoadScene(name);
		// Other scene names build nothing, so only objects kept on load remain.
		if (name == PlayerManagment.SceneNames.DressUpScene.ToString())
		{
			DressUpScreen();
		}
	}

	/// <summary>The dress-up scene's objects: the dress-up screen with its cross-promo banner, wired, then activated.</summary>
	private static void DressUpScreen()
	{
		GameObject screen = Make("DressUpScreen", null, 540, 960);
		// Stays inactive until every field is wired, so Awake and Start on its components see the
		// finished wiring.
		screen.SetActive(false);
		screen.AddComponent<Canvas>();
		screen.AddComponent<ResoluationWiseSet>();
		ArrayManager arrays = screen.AddComponent<ArrayManager>();
		screen.AddComponent<AudioSource>();
		screen.AddComponent<SoundManager>().ParticleSound = new AudioClip { name = "sparkle" };
		screen.AddComponent<PhoenixNativeSystem>().RateUsPanel = Make("RateUsPanel", screen, 0, 0, false);
		DollClothChanger changer = screen.AddComponent<DollClothChanger>();
		changer.myCanvas = screen.GetComponent<Canvas>();
		BottomToolSelection tools = screen.AddComponent<BottomToolSelection>();
		tools.InventoryPanelSelection = Tabs.Select((tab, i) => Make(tab, screen, 0, -800, i == 0)).ToArray();
		// Each tab's Scrollbar is its first child, which the row arithmetic counts.
		tools.InventoryPanelScroll = tools.InventoryPanelSelection.Select(panel => Make("Scrollbar", panel).AddComponent<Scrollbar>()).ToArray();

		GameObject doll = Make("Doll", screen);
		foreach (string group in new[] { "TopJeansArrange", "ShoesArrange", "DressArrange" })
		{
			Set(changer, group, Make(group, doll));
		}
		GameObject prefabs = Make("Prefabs", screen, 0, 0, false);
		foreach (var part in Parts)
		{
			// A group named "Doll" hangs directly on the doll. Any other group must be one of the
			// three made above.
			GameObject parent = part.group == "Doll" ? doll : (GameObject)Field(changer, part.group);
			GameObject basement = Make(part.basement, parent);
			// The slot is the basement's child 0, which SelectedImageTransform's Fly assigns on
			// landing.
			GameObject slot = Make(part.slot, basement, part.x, part.y);
			Make("Sparkle", slot, 0, 0, false).AddComponent<ParticleSystem>();
			// "dressArray" gives kind "dress": sprites dress0 to dress7 and a prefab named
			// dressCopy.
			string kind = part.sprites.Replace("Array", string.Empty);
			Sprite[] sprites = Enumerable.Range(0, ItemsPerKind).Select(i => new Sprite { name = kind + i }).ToArray();
			// A worn value of -1 leaves the slot with no sprite.
			slot.AddComponent<Image>().sprite = part.worn < 0 ? null : sprites[part.worn];
			Set(arrays, part.sprites, sprites);
			Set(changer, part.slot, slot.GetComponent<Image>());
			Set(changer, part.basement, basement);
			GameObject prefab = Make(kind + "Copy", prefabs);
			prefab.AddComponent<Image>();
			prefab.AddComponent<SelectedImageTransform>();
			Set(changer, part.prefab, prefab);
			GameObject panel = tools.InventoryPanelSelection[part.tab];
			float row = panel.transform.childCount / ItemsPerKind * 150;
			Set(changer, part.buttons, sprites.Select((sprite, i) =>
			{
				// Buttons run along the row from x = -420 (i = 0) to 420 (i = 7), 120 apart.
				GameObject button = Make(sprite.name, panel, -420 + 120 * i, row);
				GameObject icon = Make("Icon", button, 0, 10);
				icon.transform.localScale = Vector3.one * 0.8f;
				icon.AddComponent<Image>().sprite = sprite;
				return button;
			}).ToArray());
		}

		GameObject banner = Make("CrossPromo", screen, 0, 850);
		banner.AddComponent<Image>();
		banner.AddComponent<Button>();
		PhoenixCrossPromo promo = banner.AddComponent<PhoenixCrossPromo>();
		promo.rawImage = Make("Icon", banner).AddComponent<RawImage>();
		promo.GameNameText = Make("GameName", banner).AddComponent<Text>();
		promo.playNowText = Make("PlayNow", banner).AddComponent<Text>();
		promo.playNowText.text = "Play";
		promo.GamePadImage = Make("GamePad", banner);
		promo.GamePadImage.AddComponent<Image>();
		// Sits at the banner's height; the banner starts at InitPos and can move to UpdatePos.
		promo.AdjustmentObject = new[] { Make("TopButtons", screen, 0, 850) };
		promo.InitPos = new Vector3(0, 850, 0);
		promo.UpdatePos = new Vector3(0, 700, 0);
		screen.SetActive(true);
	}

	/// <summary>One input line: frames N, scene NAME, pause, resume, install PACKAGE, set Type.Member value, click or Type.Method [arg].</summary>
	public static void Run(string line)
	{
		// Splits only at the first space, so everything after the command word, spaces included,
		// stays in words[1].
		string[] words = line.Trim().Split(' ', 2);
		switch (words[0])
		{
			// Blank lines do nothing.
			case "":
				break;
			case "frames":
				// A count of zero or less runs no frame.
				for (int i = int.Parse(words[1]); i > 0; i--)
				{
					Player.Frame();
				}
				break;
			case "scene":
				LoadScene(words[1]);
				break;
			case "pause":
			case "resume":
				Player.Pause(words[0] == "pause");
				break;
			case "install":
				PackageManager.Installed.Add(words[1]);
				break;
			case "set":
				// "set Type.Member value" splits again into target and value.
				string[] member = words[1].Split(' ', 2);
				Set(member[0], member[1]);
				break;
			case "click":
				// Taps the open interstitial, otherwise the shown banner, otherwise nothing.
				MobileAd.Click();
				break;
			default:
				// Any other word is Type.Method, with the rest of the line as its argument.
				Tap(words[0], words.Length > 1 ? words[1] : null);
				break;
		}
	}

	/// <summary>
	/// A tap on a button wired to that public method of the scene's component of that type, or a call
	/// of a static method; a returned value prints as one line.
	/// </summary>
	public static void Tap(string target, string arg)
	{
		string[] names = target.Split('.');
		Type type = TypeNamed(names[0]);
		MethodInfo method = type.GetMethod(names[1]);
		// With no argument, each parameter takes its default value. With one, every parameter gets
		// that same text converted to its own type.
		object[] args = method.GetParameters().Select(p => arg == null ? p.DefaultValue : Value(arg, p.ParameterType)).ToArray();
		// Static methods run without a target; instance methods run on the first matching
		// component in the scene.
		object result = method.Invoke(method.IsStatic ? null : Find(type), args);
		if (method.ReturnType != typeof(void))
		{
			Console.WriteLine(target + ": " + result);
		}
	}

	/// <summary>What the remote configuration, the inspector or the device sets: a public field or property, static or of the scene's component.</summary>
	public static void Set(string target, string value)
	{
		string[] names = target.Split('.');
		Type type = TypeNamed(names[0]);
		// A field with that name wins over a property.
		if (type.GetField(names[1]) is FieldInfo field)
		{
			field.SetValue(field.IsStatic ? null : Find(type), Value(value, field.FieldType));
			return;
		}
		PropertyInfo property = type.GetProperty(names[1]);
		// Whether the property is static is taken from its getter.
		property.SetValue(property.GetMethod.IsStatic ? null : Find(type), Value(value, property.PropertyType));
	}

	public static T Find<T>() where T : Component => (T)Find(typeof(T));

	public static void Print()
	{
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			Print(root, 0);
		}
	}

	/// <summary>
	/// Searches roots in order, depth first with each parent before its children, and returns the
	/// first match. First throws if no object has such a component.
	/// </summary>
	private static Component Find(Type type) =>
		SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Tree).Select(o => o.GetComponent(type)).First(c => c != null);

	private static void Print(GameObject o, int depth)
	{
		// Two spaces of indent per level.
		string line = new string(' ', depth * 2) + o.name + (o.activeSelf ? string.Empty : " (inactive)");
		if (o.GetComponent<Image>() is Image image)
		{
			line += " image: " + (image.sprite?.name ?? "none") + (image.enabled ? string.Empty : " (disabled)");
		}
		if (o.GetComponent<Text>() is Text text)
		{
			line += " text: \"" + text.text.Replace("\n", "\\n") + "\"";
		}
		if (o.GetComponent<RawImage>() is RawImage raw)
		{
			line += " texture: " + (raw.texture == null ? "none" : raw.texture.width + "x" + raw.texture.height) + (raw.enabled ? string.Empty : " (disabled)");
		}
		if (o.GetComponent<Scrollbar>() is Scrollbar bar)
		{
			// "0.##" prints 0.5 as 0.5 and 1 as 1.
			line += " scrollbar: " + bar.value.ToString("0.##");
		}
		if (o.GetComponent<ParticleSystem>()?.isPlaying == true)
		{
			line += " playing";
		}
		Console.WriteLine(line);
		foreach (GameObject child in Children(o))
		{
			Print(child, depth + 1);
		}
	}

	private static GameObject[] Children(GameObject o) => Enumerable.Range(0, o.transform.childCount).Select(i => o.transform.GetChild(i).gameObject).ToArray();

	/// <summary>
	/// Lists the object before its descendants, which fixes the order Find searches in.
	/// </summary>
	private static GameObject[] Tree(GameObject o) => new[] { o }.Concat(Children(o).SelectMany(Tree)).ToArray();

	/// <summary>
	/// The active flag is set before parenting. The false argument to SetParent makes x and y
	/// relative to the parent.
	/// </summary>
	private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
	{
		GameObject o = new GameObject(name);
		o.SetActive(active);
		o.transform.SetParent(parent?.transform, false);
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	/// <summary>
	/// Matches the simple name among the game assembly's types. Single throws if none or several
	/// match.
	/// </summary>
	private static Type TypeNamed(string name) => typeof(PlayerManagment).Assembly.GetTypes().Single(t => t.Name == name);

	/// <summary>
	/// Enums parse by member name; other types go through Convert.ChangeType, so "3" becomes an int
	/// and "true" a bool.
	/// </summary>
	private static object Value(string text, Type type) => type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type);

	private static object Field(object target, string name) => target.GetType().GetField(name).GetValue(target);

	/// <summary>
	/// Writes a public instance field found by name; the parts table's strings must match the field
	/// names.
	/// </summary>
	private static void Set(object target, string name, object value) => target.GetType().GetField(name).SetValue(target, value);
}

/*
 * Holds static Russian/English string pairs that other scripts pick between by reading
 * Lang.Selected. When Start runs, it sets Selected from the device's system language. It then
 * overwrites the labels assigned in the Inspector for the current scene, but only with Russian
 * text. In English, those labels keep the text already set in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The language of every RU/EN text; Lang.Selected holds the chosen one.</summary>
public enum Language { RU, EN }

public class Lang : MonoBehaviour {
	/// <summary>
	/// Static, so one value is shared by every Lang instance and every reader. It stays RU until a
	/// Lang's Start runs and replaces it.
	/// </summary>
	public static Language Selected = Language.RU;
	public static string PlaySingleRU = "Играть одному";
	public static string PlaySingleEN ="Play single";
	public static string WaitOpponentsConnectionRU = "Ожидаем оппонентов";
	public static string PlayRU ="Играть";
	public static string PlayEN ="Play";
	public static string ExitRU = "Выход";
	public static string ExitEN = "Exit";

	/// <summary>
	/// Both chat template arrays have nine entries in the same order, so one index selects the same
	/// message in either language.
	/// </summary>
	public static string[] TemplateChatMSGRU =
	{
		"Привет!","Мир!","Без гадостей!","ОК","Нет!","Что за?!","Месть!!!","Иди лесом!!!","Написать..."
	};
	public static string[] TemplateChatMSGEN =
	{
		"Hello!","Piace!","No Bad Tricks!","OK","No!","WTF?!","Revenge!!!","Go to hell!!!","Write..."
	};

	public static string DirtyTriksRU="Пакости";
	public static string BeastlinessRU="Гадости";
	public static string AbominationRU="Мерзости";
	public static string DirtyTriksEN="Dirty Triks";
	public static string BeastlinessEN="Beastliness";
	public static string AbominationEN="Abomination";
	public static string AmenitiesRU="Приятности";
	public static string UsefulnessRU="Полезности";
	public static string MiraclesRU="Чудеса";
	public static string AmenitiesEN="Amenities";
	public static string UsefulnessEN="Usefulness";
	public static string MiraclesEN="Miracles";
	public static string WaitOpponentsConnectionEN = "Wait for opponents";
	public static string OpponentsRU= "Оппонентов ";
	public static string OpponentsEN= "Opponents ";
	public static string LevelUpRU = "Новый уровень!";
	public static string LevelUpEN = "Level UP!";
	public static string TakeEN="TAKE!";
	public static string TakeRU="Взять";
	public static string FreeCrystalAwalRU = "Бесплатно за просмотр видео!";
	public static string FreeCrystalAwalEN = "Watch video and get FREE crystal!";
	public static string WaitAwalVideoRU = "Будет доступен через ";
	public static string WaitAwalVideoEN = "It will be available through ";
	public static string NeedMoreLvlRU = "Для покупки вы должны достичь уровня ";
	public static string NeedMoreLvlEN = "To buy you have to be level ";
	public static string MaximalUpgradeRU = "Максимальный апгрейд!";
	public static string MaximalUpgradeEN = "Maximal upgrade!";
	public static string VersionOutdateRU = "Версия игры устарела, пожалуйста обновите.";
	public static string VersionOutdateEN = "Game Version is outdated, please update.";
	public static string ErrorAuthRU = "Ошибка авторизации. Проверьте Интернет и запустите игру еще раз.";
	public static string ErrorAuthEN = "Error Authenticate USER. Check Internrt connection and run game again.";
	public static string StartGameBonusRU = "Бонус начала игры!";
	public static string StartGameBonusEN = "START GAME BONUS!";
	public static string SingleModeRU = "В одиночном режиме недоступны все навыки, чат и взаимодействия!";
	public static string SingleModeEN = "In single-player mode is not available all the skills, chat and interact!";

	/// <summary>
	/// Inspector references to scene labels; any left unassigned are skipped in Start.
	/// </summary>
	public Text Shop;
	public Text PlayBtn;
	public Text ShopBtn;
	public Text ExitBtn;
	public Text WatchVideo;
	public Text Get100;
	public Text Get250;
	public Text Get750;
	public Text For1;
	public Text For2;

	public Text LeaveFeedback;
	public Text BadGame;
	public Text LikeGame;


	// Use this for initialization
	void Start () 
	{
		// Only Russian maps to RU; every other system language, including unknown, falls back to
		// EN.
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			Selected = Language.RU;
		}
		else 
		{
			Selected = Language.EN;
		}
		// loadedLevel is the build index of the loaded scene. Index 0 gets the menu and shop
		// labels, index 1 gets the feedback labels, and any other index changes no label.
		if (Application.loadedLevel == 0) 
		{
			// A Text in a condition is false when it is unassigned or destroyed, so a missing
			// label is skipped rather than throwing. Every check also requires RU, so in English
			// nothing is overwritten.
			if (Shop && Selected == Language.RU)
			Shop.text="Магазин";

			if (PlayBtn && Selected == Language.RU)
			PlayBtn.text="Играть";
			if (ShopBtn && Selected == Language.RU)
			ShopBtn.text="Магазин";
			if (ExitBtn && Selected == Language.RU)
			ExitBtn.text="Выход";
			// Reuses the static FreeCrystalAwalRU string instead of a literal, so editing that
			// field changes this label too.
			if (WatchVideo && Selected == Language.RU)
			WatchVideo.text=FreeCrystalAwalRU;
			if (Get100 && Selected == Language.RU)
			Get100.text="за 4.99$. Больше кристаллов! ";
			if (Get250 && Selected == Language.RU)
			Get250.text="за 9.99$.Распродажа! 20% Беспл.";
			if (Get750 && Selected == Language.RU)
			Get750.text="за 22.5$.Распродажа! 40% Беспл.";
			if (For1 && Selected == Language.RU)
			For1.text=" за 20 ";
			if (For2 && Selected == Language.RU)
			For2.text=" за 100 ";
		} 
		else if (Application.loadedLevel == 1)
		{
			if (LeaveFeedback && Selected == Language.RU)
			LeaveFeedback.text="Пожалуйста оставьте отзыв";
			if (BadGame && Selected == Language.RU)
			BadGame.text="О нет! Напишите как мы можем сделать игру лучше";
			if (LikeGame && Selected == Language.RU)
			LikeGame.text="Нравится игра?";
		}
	}
}

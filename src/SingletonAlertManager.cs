using UnityEngine;

using ElmeNex.Core.Utils;
using ElmeNex.HeadSoccer.Social.Gaming;
using DebugTools;

public class SingletonAlertManager : PersistentSingleton<SingletonAlertManager>
{
	public string[] alertsMessagesDailyReward;
	public string[] alertsMessages;
	public string alertsMessagesWonCup;
	public string alertsMessagesLevelUp;
	public string[] alertsMessagesVictory;
	public string alertsMessagesDraw;
	public string[] alertsMessagesLost;
	public string alertNotEnoughMoney;

	public static string AlertsBought = "AlertsBought";

	protected SingletonAlertManager() { }

	void Awake()
	{
		this.alertsMessages = new string[] {
			"Play a match and make the fans happy!",
			"Your rivals are nervous to start playing",
			"Matches are won and lost by players! Good Luck!",
			"Your opponents are waiting for you! Keep your concentration throughout the match"
		};

		this.alertsMessagesDailyReward = new string[]{
			"Champion! Collect your daily reward",
			"Get back on the field! Collect your daily reward",
			"Collect your daily reward. Glory awaits you!",
			"Cheer on your team! Collect your daily reward"
		};

		this.alertsMessagesWonCup = "I've won the XX Cup!";
		this.alertsMessagesLevelUp = "Complete a new challenge";

		this.alertsMessagesVictory = new string[] {
			"Victory in a great match!",
			"A new worldwide soccer star",
			"A big win by a legendary team",
			"A historic scoring streak!"
		};

		this.alertsMessagesDraw = "A fair outcome against a strong rival";

		this.alertsMessagesLost = new string[] {
			"Boos and jeers at the end of the match!",
			"An unexpected loss for the fans",
			"A match to forget",
			"The fans don't deserve this team",
			"The fans lash out against the players"
		};

		this.alertNotEnoughMoney = "Don't have enough coins to become a global star? Play today and get free coins";

		if (Application.systemLanguage.ToString() == "Spanish") 
		{
			this.alertsMessages = new string[] {
				"¡Juega un partido y dale una alegría a la afición!",
				"Tus rivales están nerviosos por empezar a jugar",
				"¡Los partidos los ganan y pierden los jugadores! ¡Mucha suerte!",
				"¡Tus rivales te están esperando! Mantén la concentración durante todo el partido"
			};

			this.alertsMessagesDailyReward = new string[]{
				"¡Campeón! Recoge tu recompensa diaria",
				"Recoge tu recompensa diaria. ¡Dale una alegría a tu afición!",
				"¡Vuelve al terreno de juego! Recoge tu recompensa diaria",
				"Recoge tu recompensa diaria. ¡La gloria te espera!"
			};

			this.alertNotEnoughMoney = "¿No tienes monedas para llegar a ser una estrella mundial? Entra hoy y consigue monedas gratis";

			this.alertsMessagesLevelUp = "Supera un nuevo reto";

			this.alertsMessagesWonCup = "Se alza con la Copa XX!";

			this.alertsMessagesVictory = new string[] {
				"¡Victoria en un gran partido!",
				"Nueva estrella del fútbol mundial",
				"Gran victoria de un equipo de leyenda",
				"¡Una goleada histórica!"
			};

			this.alertsMessagesDraw = "Justo resultado contra un gran rival";

			this.alertsMessagesLost = new string[] {
				"Derrota inesperada ante la afición",
				"¡Pitos y pañuelos al final del partido!",
				"Un partido para olvidar",
				"La afición no se merece este equipo",
				"Estalla la afición contra los jugadores"
			};
		}
		else if (Application.systemLanguage.ToString() == "Italian") 
		{
			this.alertsMessages = new string[] {
				"Gioca una partita e divertiti con la tua passione!",
				"I tuoi avversari non vedono l’ora di giocare",
				"Le partite le vincono e le perdono i giocatori! Buona fortuna!",
				"I tuoi avversari ti aspettano! Mantieni la concentrazione durante tutta la partita"
			};

			this.alertsMessagesDailyReward = new string[]{
				"Campione! Ritira il tuo premio giornaliero",
				"Ritira il tuo premio giornaliero. Divertiti con la tua passione!",
				"Torna sul terreno di gioco! Ritira il tuo premio giornaliero",
				"Ritira il tuo premio giornaliero. La gloria ti aspetta!"
			};

			this.alertNotEnoughMoney = "Non hai abbastanza monete per diventare una star mondiale? Gioca subito e ottieni monete gratuitamente!";
		}
		else if (Application.systemLanguage.ToString() == "French")
		{
			this.alertsMessages = new string[] {
				"Joue un match et fais la joie de tes supporters !",
				"Tes adversaires ont hâte de se mesurer à toi",
				"Ce sont les joueurs qui gagnent et qui perdent les matchs ! Bonne chance !",
				"Tes adversaires t'attendent ! Reste concentré durant tout le match"
			};

			this.alertsMessagesDailyReward = new string[]{
				"Champion ! Reçois ta récompense du jour",
				"Reçois ta récompense du jour. Fais la joie de tes supporters !",
				"Reçois ta récompense du jour. La gloire t'attend !",
				"Reviens sur le terrain de jeu ! Reçois ta récompense du jour"
			};

			this.alertNotEnoughMoney = "Vous n'avez pas assez de pièces pour devenir une star mondiale? Jouez aujourd'hui et obtenez des pièces gratuites";
		}
		else if (Application.systemLanguage.ToString() == "German")
		{
			this.alertsMessages = new string[] {
				"Mach´ Die Fans mit Deinem Spiel glücklich!",
				"Dein Gegner kann es kaum abwarten, das Spiel zu beginnen",
				"Die Spiele werden von den einzelnen Spielern gewonnen oder verloren. Viel Glück!",
				"Deine Gegner warten auf Dich! Verliere während dem Spiel Deine Konzentration nicht"
			};

			this.alertsMessagesDailyReward = new string[]{
				"Champion! Hol´ Deinen täglichen Gewinn ab",
				"Gehe zurück aufs Spiel! Hol´ Deinen täglichen Gewinn ab",
				"Hol´ Deinen täglichen Gewinn ab. Der Erfolg wartet auf Dich!",
				"Hol´ Deinen täglichen Gewinn ab. Animiere Dein Team!"
			};

			this.alertNotEnoughMoney = "Du hast nicht genug Münzen, um ein internationaler Star zu werden? Spiele noch heute und Du bekommst Münzen gratis";
		}
		else if (Application.systemLanguage.ToString() == "Portuguese")
		{
			this.alertsMessages = new string[] {
				"Jogue um jogo e deixe os fãs felizes!",
				"Os seus adversários estão nervosos por começar a jogar",
				"Quem ganha e perde os jogos são os jogadores! Boa sorte!",
				"Os seus rivais estão à sua espera! Mantenha-se concentrado durante todo o jogo"
			};

			this.alertsMessagesDailyReward = new string[]{
				"Campeão! Recolha a sua recompensa diária",
				"Recolha a sua recompensa diária. A glória espera-o!",
				"Volte ao relvado!  Recolha a sua recompensa diária",
				"Recolha a sua recompensa diária. Apoie a sua equipa!"
			};

			this.alertNotEnoughMoney = "Não tens moedas para chegares a ser uma estrela mundial? Joga hoje e consegue moedas grátis";
		}

		Debugger.LogDebug("Alerts language: " + Application.systemLanguage.ToString ());
	}

	public void DestroyAlerts()
	{	
		this.DestroyAndroidAlerts ();
	}

	void DestroyAndroidAlerts()
	{
		int[] arrayNotificationsId = { Blackboard.Instance.config.FirstNotification, Blackboard.Instance.config.SecondNotification, Blackboard.Instance.config.ThirdNotification, Blackboard.Instance.config.FourthNotification };

		foreach (int notificationId in arrayNotificationsId) 
		{
			if (notificationId != -1) {
				Debugger.LogDebug ("[SINGLETONALERTMANAGER] - Cancelling notification with ID: " + notificationId);
				EtceteraAndroid.cancelNotification (notificationId);
			}
		}

		EtceteraAndroid.cancelAllNotifications ();
	}

    string randomMessagesInDailyReward ()
    {
        string testerName = this.GetLoginName ();
        string selectedMessage = alertsMessagesDailyReward [UnityEngine.Random.Range (0, (alertsMessages.Length) * 7) % alertsMessages.Length];

        if (SingletonCurrencyManager.Instance.Money < 500) {
            selectedMessage = alertNotEnoughMoney;
        }

        string message = selectedMessage;

        if (!string.IsNullOrEmpty(testerName) && !string.IsNullOrEmpty(selectedMessage))
        {
            var firstLetter = selectedMessage.Substring(0, 1).ToLower();
            var resto = selectedMessage.Substring(1);

            message = testerName + ", " + firstLetter + resto;
        }
        else if (string.IsNullOrEmpty(testerName))
        {
            message = selectedMessage;
        }

        return message;
    }

    public string randomMessages()
    {
        string testerName = this.GetLoginName ();
        string selectedMessage = alertsMessages[UnityEngine.Random.Range(0, (alertsMessages.Length) * 7) % alertsMessages.Length];
        string message = selectedMessage;

        if (!string.IsNullOrEmpty(testerName) && !string.IsNullOrEmpty(selectedMessage))
        {
            var firstLetter = selectedMessage.Substring(0, 1).ToLower();
            var resto = selectedMessage.Substring(1);

            message = testerName + ", " + firstLetter + resto;
        }
        else if (string.IsNullOrEmpty(testerName))
        {
            message = selectedMessage;
        }

        return message;
    }

	public string GetLoginName()
	{		
        if (SocialGamingFactory.Build(false).IsUserAuthenticated()) {
            string loginName = SocialGamingFactory.Build(false).GetUserFullName();
            return loginName;
        } else {
            return string.Empty;
        }
	}

	public void ConfigureAlerts()
	{
        this.DestroyAlerts ();

		if (Blackboard.Instance.config.serverDataSave != null && Blackboard.Instance.config.serverDataSave.scheduleLocalAlerts) {
			this.configureAndroidAlerts ();
		}
	}

	void configureAndroidAlerts()
	{
		int secondsStart = 1 * 24 * 60 * 60;
		int secondsToAddOneWeek = 7 * 24 * 60 * 60;
		int secondsTotalOneWeek = secondsToAddOneWeek;
		int secondsTotalTwoWeek = secondsToAddOneWeek + secondsToAddOneWeek;
		int secondsTotalFourWeek = secondsToAddOneWeek * 4;

		int notificationId = EtceteraAndroid.scheduleNotification (secondsStart, Application.productName, this.randomMessagesInDailyReward(), string.Empty, string.Empty, -1);
		Blackboard.Instance.config.FirstNotification = notificationId;

		notificationId = EtceteraAndroid.scheduleNotification(secondsTotalOneWeek, Application.productName, this.randomMessages(), string.Empty, string.Empty, -1);
		Blackboard.Instance.config.SecondNotification = notificationId;

		notificationId = EtceteraAndroid.scheduleNotification(secondsTotalTwoWeek, Application.productName, this.randomMessages(), string.Empty, string.Empty, -1);
		Blackboard.Instance.config.ThirdNotification = notificationId;

		notificationId = EtceteraAndroid.scheduleNotification(secondsTotalFourWeek, Application.productName, this.randomMessages(), string.Empty, string.Empty, -1);
		Blackboard.Instance.config.FourthNotification = notificationId;
	}
	System.DateTime ScheduleDateTimeAddingSeconds(int seconds)
	{
		System.DateTime thisDay = System.DateTime.Now;

		System.DateTime newDate = thisDay.AddSeconds(seconds);

		return newDate;
	}
	System.DateTime ScheduleDateTimeAddingDays(int days)
	{
		System.DateTime thisDay = System.DateTime.Now;

		System.DateTime newDate = thisDay.AddDays(days);

		System.DateTime endDate = new System.DateTime(newDate.Year, newDate.Month, newDate.Day, 14 + UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 30), 0);

		return endDate;
	}
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if (Blackboard.Instance.user.AlertsEnabled) {
				this.ConfigureAlerts ();
			}
		}
		else
		{
			this.DestroyAlerts ();
		}
	}

	public string facebookMessageLevelUp()
	{
		string message = alertsMessagesLevelUp;
		return message;
	}

	public string facebookMessageVictory()
	{
		string message = string.Empty;
		message = alertsMessagesVictory[UnityEngine.Random.Range(0, (alertsMessagesVictory.Length) * 7) % alertsMessagesVictory.Length];
		return message;
	}

	public string facebookMessageDraw()
	{
		string message = string.Empty;
		message = alertsMessagesDraw;
		return message;
	}

	public string facebookMessageLost()
	{
		string message = string.Empty;
		message = alertsMessagesLost[UnityEngine.Random.Range(0, (alertsMessagesLost.Length) * 7) % alertsMessagesLost.Length];
		return message;
	}

	public string facebookWonCup(int cupIndex)
	{
		string message = alertsMessagesWonCup;

		message = message.Replace("XX", Blackboard.Instance.slot.Leagues[cupIndex].name.ToCamelCase());

		return message;
	}

}

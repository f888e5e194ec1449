/*
 * Holds the game's localised texts and per-level tuning as public static arrays that callers read
 * by index, with no bounds check of their own. Every text array has eight entries and every level
 * array has fifteen, matching the fifteen levels that Program.RegisterLevels places between the
 * menu and the outro. The fields are not readonly, so any code can replace an array or one of its
 * entries. In Program's build order level 1 is build index 2, so a level's array index is its
 * build index minus 2.
 */
using UnityEngine;

/// <summary>
/// Texts and per-level values. Each text array holds one entry per language, in the order of
/// SettingsHandler.Language; each level array holds one entry per level, level 1 at index 0.
/// </summary>
public class Consts
{
	/// <summary>
	/// Eight entries, picked by language index. An index of 8 or more throws
	/// IndexOutOfRangeException here and in every other text array, so a new language needs an
	/// entry added to each of them.
	/// </summary>
	public static string[] loading =
	{
		"Loading...",
		"Chargement...",
		"Caricamento...",
		"Wird geladen...",
		"Cargando...",
		"Laden...",
		"Indlæser...",
		"Laddar..."
	};

	/// <summary>
	/// Heading over the save slot choice; like every text here, it is picked by the current
	/// language's index.
	/// </summary>
	public static string[] chooseSaveSlot =
	{
		"Choose save slot",
		"Choisissez une sauvegarde",
		"Scegli un salvataggio",
		"Spielstand wählen",
		"Elige una partida",
		"Kies een opslagplaats",
		"Vælg en gemmeplads",
		"Välj en sparplats"
	};

	// Shown as "40% Progress - 1h 02m".
	public static string[] progress =
	{
		"Progress",
		"Progression",
		"Progresso",
		"Fortschritt",
		"Progreso",
		"Voortgang",
		"Fremskridt",
		"Framsteg"
	};

	/// <summary>
	/// Label for a save slot holding no game. The last two languages use the same word, so both
	/// entries read Tom.
	/// </summary>
	public static string[] empty =
	{
		"Empty",
		"Vide",
		"Vuoto",
		"Leer",
		"Vacío",
		"Leeg",
		"Tom",
		"Tom"
	};

	// Title of the delete prompt.
	public static string[] delete =
	{
		"Delete?",
		"Supprimer ?",
		"Eliminare?",
		"Löschen?",
		"¿Borrar?",
		"Verwijderen?",
		"Slet?",
		"Radera?"
	};

	// Hours and minutes follow the number directly, as in "1h 02m".
	public static string[] shortForHours =
	{
		"h ",
		"h ",
		"h ",
		"h ",
		"h ",
		"u ",
		"t ",
		"h "
	};

	/// <summary>
	/// English alone uses m; the other languages use min. The entries have no trailing space
	/// because the minutes end the string, whereas every shortForHours entry ends in one. French,
	/// for example, gives 1h 02min.
	/// </summary>
	public static string[] shortForMin =
	{
		"m",
		"min",
		"min",
		"min",
		"min",
		"min",
		"min",
		"min"
	};

	/// <summary>
	/// Title text for a finished level, one entry per language like the rest.
	/// </summary>
	public static string[] levelComplete =
	{
		"Level complete!",
		"Niveau terminé !",
		"Livello completato!",
		"Level geschafft!",
		"¡Nivel completado!",
		"Level voltooid!",
		"Bane gennemført!",
		"Banan avklarad!"
	};

	/// <summary>
	/// Button label for playing the level again.
	/// </summary>
	public static string[] retry =
	{
		"Retry",
		"Réessayer",
		"Riprova",
		"Nochmal",
		"Reintentar",
		"Opnieuw",
		"Prøv igen",
		"Försök igen"
	};

	/// <summary>
	/// Named continueTxt because continue is a C# keyword and cannot be a field name without @.
	/// </summary>
	public static string[] continueTxt =
	{
		"Continue",
		"Continuer",
		"Continua",
		"Weiter",
		"Continuar",
		"Verder",
		"Fortsæt",
		"Fortsätt"
	};

	/// <summary>
	/// Five of the eight entries are the same word Menu. Each language still needs its own entry so
	/// the indexes line up.
	/// </summary>
	public static string[] menu =
	{
		"Menu",
		"Menu",
		"Menu",
		"Menü",
		"Menú",
		"Menu",
		"Menu",
		"Meny"
	};

	// EndLevelFeedback wraps the four congratulations texts below at 45 characters; this one and
	// the next two are shown as they are, so they fit on one line.
	public static string[] achievementsNotSavedWhileCheating =
	{
		"Results are not saved while cheating",
		"Avec la triche, rien n'est sauvegardé",
		"Con i trucchi i risultati non si salvano",
		"Beim Schummeln wird nichts gespeichert",
		"Con trucos no se guardan los resultados",
		"Bij valsspelen wordt niets opgeslagen",
		"Resultater gemmes ikke ved snyd",
		"Resultat sparas inte vid fusk"
	};

	/// <summary>
	/// Short enough for one line: the longest entry, Nouveau meilleur temps !, has 24 characters.
	/// </summary>
	public static string[] newBestTime =
	{
		"New best time!",
		"Nouveau meilleur temps !",
		"Nuovo miglior tempo!",
		"Neue Bestzeit!",
		"¡Nuevo mejor tiempo!",
		"Nieuwe beste tijd!",
		"Ny bedste tid!",
		"Ny bästa tid!"
	};

	/// <summary>
	/// The longest entry, ¡Nuevo mundo desbloqueado!, has 26 characters, well inside one line.
	/// </summary>
	public static string[] newWorldUnlocked =
	{
		"New world unlocked!",
		"Nouveau monde débloqué !",
		"Nuovo mondo sbloccato!",
		"Neue Welt freigeschaltet!",
		"¡Nuevo mundo desbloqueado!",
		"Nieuwe wereld ontgrendeld!",
		"Ny verden låst op!",
		"Ny värld upplåst!"
	};

	/// <summary>
	/// Wrapped at 45 characters: the English text has 106, so it fills at least three lines.
	/// </summary>
	public static string[] congratulationsSuperMaxUnlocked =
	{
		"Congratulations! You have unlocked Super Max: enemies can no longer hurt Max. Turn it on in the main menu.",
		"Félicitations ! Vous avez débloqué Super Max. Les ennemis ne peuvent plus blesser Max. Activez-le dans le menu principal.",
		"Complimenti! Hai sbloccato Super Max: i nemici non possono più ferire Max. Attivalo nel menu principale.",
		"Glückwunsch! Du hast Super Max freigeschaltet: Gegner können Max nichts mehr anhaben. Schalte es im Hauptmenü ein.",
		"¡Enhorabuena! Has desbloqueado Super Max: los enemigos ya no pueden herir a Max. Actívalo en el menú principal.",
		"Gefeliciteerd! Je hebt Super Max vrijgespeeld: vijanden kunnen Max niet meer raken. Zet het aan in het hoofdmenu.",
		"Tillykke! Du har låst op for Super Max: fjender kan ikke længere skade Max. Slå det til i hovedmenuen.",
		"Grattis! Du har låst upp Super Max: fiender kan inte längre skada Max. Slå på det i huvudmenyn."
	};

	/// <summary>
	/// The German entry has 136 characters, so at 45 per line it needs at least four lines.
	/// </summary>
	public static string[] congratulationsFullMarkerUnlocked =
	{
		"Congratulations! You have unlocked the Full Marker: your pen starts every level full of ink. Turn it on in the main menu.",
		"Félicitations ! Vous avez débloqué le Full Marker. Votre feutre commence chaque niveau plein d'encre. Activez-le dans le menu principal.",
		"Complimenti! Hai sbloccato il Full Marker: il tuo pennarello inizia ogni livello pieno d'inchiostro. Attivalo nel menu principale.",
		"Glückwunsch! Du hast den Full Marker freigeschaltet: Dein Stift ist zu Beginn jedes Levels voller Tinte. Schalte ihn im Hauptmenü ein.",
		"¡Enhorabuena! Has desbloqueado el Full Marker: tu rotulador empieza cada nivel lleno de tinta. Actívalo en el menú principal.",
		"Gefeliciteerd! Je hebt de Full Marker vrijgespeeld: je stift begint elk level vol inkt. Zet hem aan in het hoofdmenu.",
		"Tillykke! Du har låst op for Full Marker: din tusch starter hver bane fuld af blæk. Slå den til i hovedmenuen.",
		"Grattis! Du har låst upp Full Marker: din penna börjar varje bana full av bläck. Slå på den i huvudmenyn."
	};

	/// <summary>
	/// Unlock text, wrapped at 45 characters like the other congratulations entries.
	/// </summary>
	public static string[] congratulationsSpeedModeUnlocked =
	{
		"Congratulations! You have unlocked Speed Mode: the whole game runs faster. Turn it on in the main menu.",
		"Félicitations ! Vous avez débloqué le Speed Mode. Tout le jeu va plus vite. Activez-le dans le menu principal.",
		"Complimenti! Hai sbloccato la Speed Mode: tutto il gioco va più veloce. Attivala nel menu principale.",
		"Glückwunsch! Du hast den Speed Mode freigeschaltet: Das ganze Spiel läuft schneller. Schalte ihn im Hauptmenü ein.",
		"¡Enhorabuena! Has desbloqueado el Speed Mode: todo el juego va más rápido. Actívalo en el menú principal.",
		"Gefeliciteerd! Je hebt Speed Mode vrijgespeeld: het hele spel gaat sneller. Zet het aan in het hoofdmenu.",
		"Tillykke! Du har låst op for Speed Mode: hele spillet kører hurtigere. Slå det til i hovedmenuen.",
		"Grattis! Du har låst upp Speed Mode: hela spelet går snabbare. Slå på det i huvudmenyn."
	};

	/// <summary>
	/// Unlike the other three unlock texts, it gives no instruction about the main menu, so it is
	/// shorter.
	/// </summary>
	public static string[] congratulationsPlaygroundUnlocked =
	{
		"Congratulations! You have unlocked the Playground, a level where you can draw and play freely.",
		"Félicitations ! Vous avez débloqué le Playground, un niveau où vous pouvez dessiner et jouer librement.",
		"Complimenti! Hai sbloccato il Playground, un livello dove puoi disegnare e giocare liberamente.",
		"Glückwunsch! Du hast den Playground freigeschaltet, ein Level, in dem du frei zeichnen und spielen kannst.",
		"¡Enhorabuena! Has desbloqueado el Playground, un nivel donde puedes dibujar y jugar libremente.",
		"Gefeliciteerd! Je hebt de Playground vrijgespeeld, een level waarin je vrij kunt tekenen en spelen.",
		"Tillykke! Du har låst op for Playground, en bane hvor du frit kan tegne og lege.",
		"Grattis! Du har låst upp Playground, en bana där du fritt kan rita och leka."
	};

	// Speed-run time in seconds: a level finished in this time or less counts as a speed run.
	public static int[] fastTimeOnLevels = { 60, 75, 90, 90, 105, 105, 120, 120, 135, 150, 150, 165, 180, 210, 240 };

	// 480 pickups and 54 secrets in all; at most 9 secrets a level, the size of SaveSlot's buffer.
	public static int[] pickUpsOnLevels = { 20, 22, 24, 26, 28, 28, 30, 32, 34, 36, 36, 38, 40, 42, 44 };
	/// <summary>
	/// Like fastTimeOnLevels and pickUpsOnLevels, it has fifteen entries. Level 3 reads index 2: 90
	/// seconds, 24 pickups and 3 secrets.
	/// </summary>
	public static int[] secretsOnLevels = { 2, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 5, 5 };
}

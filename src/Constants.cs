/*
 * Shared string keys and limits: scene names, language names, remote function names, preference
 * keys, localization keys, a default nickname, a daily word limit and two web addresses. The
 * host's scene builders use the scene names as the keys of Engine.Scenes.
 */
namespace Assets.Scripts
{
    public class Constants
    {
        /// <summary>
        /// These scene names must match the keys that Scenes.Register adds, or loading a scene
        /// finds no builder. For example, the game scene is "joc".
        /// </summary>
        public const string SCENE_MENU = "menu";
        public const string SCENE_GAME = "joc";
        public const string SCENE_CATEGORIES = "categories";
        public const string SCENE_FIGHT = "fight";
        public const string SCENE_HIERARCHY = "hierarchy";
        public const string GUESS_WORDS_SCENE = "guess_words";

        /// <summary>
        /// The same two strings name the flag textures in BuildGame.
        /// </summary>
        public const string ENGLISH_LANGUAGE = "English";
        public const string ROMANIAN_LANGUAGE = "Romanian";

        public const string FUNCTION_UPDATE_USER = "updateUser";
        public const string FUNCTION_GET_LEADERBOARD = "getLeaderboard";
        public const string FUNCTION_ADD_WORD = "addWord";
        public const string FUNCTION_GET_WORDS = "getWords";
        public const string FUNCTION_WORD_TRIED = "wordTried";
        /// <summary>
        /// The prefix here is FUNCTIONS_, unlike FUNCTION_ on its neighbours, so a search for the
        /// one prefix misses it.
        /// </summary>
        public const string FUNCTIONS_GET_MY_WORDS = "getMyWords";
        public const string FUNCTION_GET_TRIED_WORDS = "getTriedWords";

        /// <summary>
        /// Each PREF value equals its own name. CLUE_COST and the two interstitial keys sit in this
        /// group without the PREF_ prefix.
        /// </summary>
        public const string PREF_DIFFICULTY = "PREF_DIFFICULTY";
        public const string PREF_GDPR_POPUP_SHOWN = "PREF_GDPR_POPUP_SHOWN";
        public const string PREF_USER_NICKNAME = "PREF_USER_NICKNAME";
        public const string PREF_MUSIC = "PREF_MUSIC";
        public const string PREF_MUSIC_VOLUME = "PREF_MUSIC_VOLUME";
        public const string PREF_SOUND_EFFECTS = "PREF_SOUND_EFFECTS";
        public const string PREF_SOUND_EFFECTS_VOLUME = "PREF_SOUND_EFFECTS_VOLUME";
        public const string PREF_EMAIL = "PREF_EMAIL";
        public const string PREF_PASSWORD = "PREF_PASSWORD";
        public const string CLUE_COST = "CLUE_COST";
        public const string ANDROID_ONLINE_SCREEN_INTERSTITIAL = "ANDROID_ONLINE_SCREEN_INTERSTITIAL";
        public const string IOS_ONLINE_SCREEN_INTERSTITIAL = "IOS_ONLINE_SCREEN_INTERSTITIAL";

        /// <summary>
        /// The nickname contains the non-ASCII letter ă.
        /// </summary>
        public const string DEFAULT_USER_NAME = "Jucător";
        /// <summary>
        /// A const; any code compiled against it holds the value 20 until it is rebuilt.
        /// </summary>
        public const int MAX_WORDS_ADD_PER_DAY = 20;
        public const string ANDROID_APP_LINK = "https://store.example/apps/details?id=com.studio.hangman";
        public const string PRIVACY_POLICY_URL = "https://studio.example/privacy-policy";

        /// <summary>
        /// Each localization key is the constant's name without LOCALIZE_, in lower case. For
        /// example, LOCALIZE_TRY_AGAIN is "try_again".
        /// </summary>
        public const string LOCALIZE_EASY = "easy";
        public const string LOCALIZE_NORMAL = "normal";
        public const string LOCALIZE_HARD = "hard";
        public const string LOCALIZE_ADDING_YOUR_WORD = "adding_your_word";
        public const string LOCALIZE_COULDNT_GET_PLAYERS = "couldnt_get_players";
        public const string LOCALIZE_COULDNT_GET_WORDS = "couldnt_get_words";
        public const string LOCALIZE_ENOUGH_WORDS_ADDED = "enough_words_added";
        public const string LOCALIZE_FAILED_TO_ADD_WORD = "failed_to_add_word";
        public const string LOCALIZE_IF_YOU_LEAVE_GAMEOVER = "if_you_leave_gameover";
        public const string LOCALIZE_INVALID_EMAIL = "invalid_email";
        public const string LOCALIZE_INVALID_PASSWORD = "invalid_password";
        public const string LOCALIZE_IT_WASNT_MEANT_TO_BE = "it_wasnt_meant_to_be";
        public const string LOCALIZE_I_DONT_CARE = "i_dont_care";
        public const string LOCALIZE_LIST_IS_EMPTY_TRY_LATER = "list_is_empty_try_later";
        public const string LOCALIZE_MINIMUM_THREE_CHARS_NICKNAME = "minimum_three_chars_nickname";
        public const string LOCALIZE_MY_INTUITION_SAYS = "my_intuition_says";
        public const string LOCALIZE_NEW_PLAYER = "new_player";
        public const string LOCALIZE_NO_WORDS_TRY_LATER = "no_words_try_later";
        public const string LOCALIZE_PASSWORD_RESET_WITH_SUCCESS = "password_reset_with_success";
        public const string LOCALIZE_PASSWORD_TOO_SHORT = "password_too_short";
        public const string LOCALIZE_RETRY = "retry";
        public const string LOCALIZE_SUCCESS = "success";
        public const string LOCALIZE_TRY_AGAIN = "try_again";
        public const string LOCALIZE_VERSION = "version";
        public const string LOCALIZE_WORD_NOT_FOUND_IN_DATABASE = "word_not_found_in_database";
        public const string LOCALIZE_YOU_GUESSED = "you_guessed";
        public const string LOCALIZE_YOU_HEARD_OF = "you_heard_of";
    }
}

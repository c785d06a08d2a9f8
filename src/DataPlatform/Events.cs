/*
 * Declares one static method per telemetry event, each a void method with an empty body marked
 * Conditional on the UNITY_XBOXONE symbol. Where a calling file is compiled without that symbol,
 * the compiler removes the call together with the evaluation of its arguments, so side effects
 * written inside an argument list are lost on other platforms. Where the symbol is defined, the
 * call runs but the body does nothing. Most events share a user id string plus a PlayerSessionId
 * passed by ref, which requires the caller to supply an assignable Guid variable rather than a
 * property or expression.
 */
using System;
using System.Diagnostics;

namespace DataPlatform
{
    /// <summary>
    /// Contains the set of types and methods for sending events using the DataPlatformHelper XDK APIs.
    /// </summary>
    public class Events
    {
        #region Public Events
        #region AchievementUpdate
        /// <summary>
        /// The only event with no parameters, so a removed call loses no argument evaluation.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendAchievementUpdate()
        {
        }
        #endregion

        #region AllExitsFound
        /// <summary>
        /// Same user and session pair as most events, with one integer payload.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendAllExitsFound(string UserId, ref Guid PlayerSessionId, int AllExits)
        {
        }
        #endregion

        #region AllGold
        /// <summary>
        /// The integer payload is passed by value; only the session Guid travels by ref.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendAllGold(string UserId, ref Guid PlayerSessionId, int GoldMedalist)
        {
        }
        #endregion

        #region BossDefeated
        /// <summary>
        /// Carries the boss as a string name, unlike Maji, Mwiba, Ulizini and Upepo, which take an
        /// integer.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendBossDefeated(string UserId, ref Guid PlayerSessionId, string BossName)
        {
        }
        #endregion

        #region CanyonComplete
        /// <summary>
        /// One of the area completion events; each of them takes a single integer after the session
        /// id.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendCanyonComplete(string UserId, ref Guid PlayerSessionId, int CanyonCompleted)
        {
        }
        #endregion

        #region CloudSeaComplete
        /// <summary>
        /// Same shape as CanyonComplete: user, session, one integer.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendCloudSeaComplete(string UserId, ref Guid PlayerSessionId, int CloudSeaCompleted)
        {
        }
        #endregion

        #region CrystalCoreComplete
        /// <summary>
        /// Same shape as the other completion events.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendCrystalCoreComplete(string UserId, ref Guid PlayerSessionId, int CrystalCoreCompleted)
        {
        }
        #endregion

        #region CrystalHorder
        /// <summary>
        /// Integer count as payload.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendCrystalHorder(string UserId, ref Guid PlayerSessionId, int CrystalCount)
        {
        }
        #endregion

        #region CurrentLevel
        /// <summary>
        /// The level is identified by a string name here, while LevelCompleted also takes an index.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendCurrentLevel(string UserId, ref Guid PlayerSessionId, string LevelName)
        {
        }
        #endregion

        #region Death
        /// <summary>
        /// Two payload values: an integer count and a string level name.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendDeath(string UserId, ref Guid PlayerSessionId, int Deaths, string Level)
        {
        }
        #endregion

        #region Exit01
        /// <summary>
        /// Exit01 through Exit09 share one signature; the number in the method name and the
        /// ExitNumber argument are separate values.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit01(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit02
        /// <summary>
        /// Same signature as Exit01.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit02(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit03
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit03(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit04
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit04(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit05
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit05(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit06
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit06(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit07
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit07(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit08
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit08(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region Exit09
        [Conditional("UNITY_XBOXONE")]
        public static void SendExit09(string UserId, ref Guid PlayerSessionId, int ExitNumber)
        {
        }
        #endregion

        #region GameProgress
        /// <summary>
        /// Completion is a float, so fractional percentages reach the call unrounded.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendGameProgress(string UserId, ref Guid PlayerSessionId, float CompletionPercent)
        {
        }
        #endregion

        #region GrasslandsComplete
        [Conditional("UNITY_XBOXONE")]
        public static void SendGrasslandsComplete(string UserId, ref Guid PlayerSessionId, int GrasslandsCompleted)
        {
        }
        #endregion

        #region LevelCompleted
        /// <summary>
        /// Longest game event: nine values follow the ref session id in declared order, several of
        /// them adjacent ints that the compiler cannot tell apart if swapped.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendLevelCompleted(string UserId, ref Guid PlayerSessionId, int LevelIndex, int Medal, int CrystalsCollected, int TokenFound, int Time, string LevelName, int LevelsUnlocked, float GameCompletion, int TokensCollected)
        {
        }
        #endregion

        #region Maji
        /// <summary>
        /// Maji, Mwiba, Ulizini and Upepo share one signature with an integer BossDefeated value.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendMaji(string UserId, ref Guid PlayerSessionId, int BossDefeated)
        {
        }
        #endregion

        #region MediaUsage
        /// <summary>
        /// Takes no PlayerSessionId; it has an app session id string, a ref BingId Guid and
        /// unsigned 64-bit millisecond values, so int variables must be cast before being passed to
        /// the UInt64 parameters.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendMediaUsage(string AppSessionId, string AppSessionStartDateTime, uint UserIdType, string UserId, string SubscriptionTierType, string SubscriptionTier, string MediaType, string ProviderId, string ProviderMediaId, string ProviderMediaInstanceId, ref Guid BingId, UInt64 MediaLengthMs, uint MediaControlAction, float PlaybackSpeed, UInt64 MediaPositionMs, UInt64 PlaybackDurationMs, string AcquisitionType, string AcquisitionContext, string AcquisitionContextType, string AcquisitionContextId, int PlaybackIsStream, int PlaybackIsTethered, string MarketplaceLocation, string ContentLocale, float TimeZoneOffset, uint ScreenState)
        {
        }
        #endregion

        #region MultiplayerRoundEnd
        /// <summary>
        /// Two ref Guids here, RoundId before PlayerSessionId, so both must be held in variables.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendMultiplayerRoundEnd(string UserId, ref Guid RoundId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId, float TimeInSeconds, int ExitStatusId)
        {
        }
        #endregion

        #region MultiplayerRoundStart
        /// <summary>
        /// Same leading parameters as MultiplayerRoundEnd, without the time and exit status.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendMultiplayerRoundStart(string UserId, ref Guid RoundId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId)
        {
        }
        #endregion

        #region Mwiba
        /// <summary>
        /// Same shape as Maji.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendMwiba(string UserId, ref Guid PlayerSessionId, int BossDefeated)
        {
        }
        #endregion

        #region ObjectiveStart
        /// <summary>
        /// SectionId comes before the ref session id here, unlike the user-and-session events.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendObjectiveStart(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ObjectiveId)
        {
        }
        #endregion

        #region PageAction
        /// <summary>
        /// Page, template, destination and content are strings passed in that order after two
        /// integer ids.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPageAction(string UserId, ref Guid PlayerSessionId, int ActionTypeId, int ActionInputMethodId, string Page, string TemplateId, string DestinationPage, string Content)
        {
        }
        #endregion

        #region PageView
        /// <summary>
        /// Same string-heavy shape as PageAction, with a referrer page and one integer page type.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPageView(string UserId, ref Guid PlayerSessionId, string Page, string RefererPage, int PageTypeId, string PageTags, string TemplateId, string Content)
        {
        }
        #endregion

        #region PlayerDefeated
        /// <summary>
        /// Takes the ref RoundId after the difficulty level, then role and weapon ids and a
        /// three-float location.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPlayerDefeated(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, ref Guid RoundId, int PlayerRoleId, int PlayerWeaponId, int EnemyRoleId, int EnemyWeaponId, float LocationX, float LocationY, float LocationZ)
        {
        }
        #endregion

        #region PlayerSessionEnd
        /// <summary>
        /// PlayerSessionStart, Pause, Resume and End form a set keyed by the same ref session id.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPlayerSessionEnd(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ExitStatusId)
        {
        }
        #endregion

        #region PlayerSessionPause
        /// <summary>
        /// Smallest of the session set: only user, session and correlation id.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPlayerSessionPause(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId)
        {
        }
        #endregion

        #region PlayerSessionResume
        /// <summary>
        /// Same parameter list as PlayerSessionStart.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPlayerSessionResume(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
        {
        }
        #endregion

        #region PlayerSessionStart
        /// <summary>
        /// The session id is passed by ref though nothing in the body writes it.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPlayerSessionStart(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
        {
        }
        #endregion

        #region PlayerSpawned
        /// <summary>
        /// Matches PlayerDefeated without the weapon and enemy values.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendPlayerSpawned(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, ref Guid RoundId, int PlayerRoleId, float LocationX, float LocationY, float LocationZ)
        {
        }
        #endregion

        #region SectionEnd
        /// <summary>
        /// SectionStart and SectionEnd share parameters, End adding an exit status id.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendSectionEnd(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ExitStatusId)
        {
        }
        #endregion

        #region SectionStart
        /// <summary>
        /// Same leading parameters as ObjectiveStart, without the objective id.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendSectionStart(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
        {
        }
        #endregion

        #region Tokenizer
        /// <summary>
        /// Single integer payload like CrystalHorder.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendTokenizer(string UserId, ref Guid PlayerSessionId, int TokenCount)
        {
        }
        #endregion

        #region TreeTopper
        [Conditional("UNITY_XBOXONE")]
        public static void SendTreeTopper(string UserId, ref Guid PlayerSessionId, int HiddenArea)
        {
        }
        #endregion

        #region Ulizini
        /// <summary>
        /// Same shape as Maji.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendUlizini(string UserId, ref Guid PlayerSessionId, int BossDefeated)
        {
        }
        #endregion

        #region Upepo
        [Conditional("UNITY_XBOXONE")]
        public static void SendUpepo(string UserId, ref Guid PlayerSessionId, int BossDefeated)
        {
        }
        #endregion

        #region ViewOffer
        /// <summary>
        /// Three ref Guids, so the offer and product ids must also be held in variables.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendViewOffer(string UserId, ref Guid PlayerSessionId, ref Guid OfferGuid, ref Guid ProductGuid)
        {
        }
        #endregion

        #region WoodlandsComplete
        /// <summary>
        /// The parameter name lacks the -d suffix of the other completion events, so named
        /// arguments must use WoodlandsComplete.
        /// </summary>
        [Conditional("UNITY_XBOXONE")]
        public static void SendWoodlandsComplete(string UserId, ref Guid PlayerSessionId, int WoodlandsComplete)
        {
        }
        #endregion

        #endregion
    }
}

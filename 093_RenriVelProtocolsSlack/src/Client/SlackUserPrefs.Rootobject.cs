using System;
using System.CodeDom.Compiler;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Slack.Client
{
    public partial class SlackUserPrefs
    {
        /// <summary>
        /// Object which holds the user prefs result.
        /// </summary>
        public partial class Rootobject
        {
            // "ok": true,
            public bool ok { get; set; }
            // "prefs": {
            public Prefs prefs { get; set; }

            /// <summary>
            /// Preferences for a specific user.
            /// </summary>
            public partial class Prefs
            {
                // "has_recently_assigned_custom_status_emoji": false,
                public bool has_recently_assigned_custom_status_emoji { get; set; }
                // "has_recently_assigned_custom_status_message": false,
                public bool has_recently_assigned_custom_status_message { get; set; }
                // "last_seen_at_channel_warning": 100,
                public long last_seen_at_channel_warning { get; set; }
                // "60minutes_snooze_endtime": 0,
                public long _60minutes_snooze_endtime { get; set; }
                // "last_seen_at_dnd_ended": 100,
                public long last_seen_at_dnd_ended { get; set; }
                // "snooze_endtime": 1530565342,
                public long snooze_endtime { get; set; }
                // "muted_channels": "",
                public string[] muted_channels { get; set; }
                // "user_colors": "",
                public string[] user_colors { get; set; }
                // "custom_notifications": "",
                public string[] custom_notifications { get; set; }
                // "content_and_media_filter": {
                public ContentAndMediaFilterType content_and_media_filter { get; set; }
                /// <summary>
                /// Content and media filter
                /// </summary>
                public partial class ContentAndMediaFilterType
                {
                    // "prefs_version": "v0",
                    public string prefs_version { get; set; }
                    // "included_uploaders": [],
                    public string[] included_uploaders { get; set; }
                    // "included_channels": [],
                    public string[] included_channels { get; set; }
                    // "included_file_types": [],
                    public string[] included_file_types { get; set; }
                    // "inverse_exact_media_filter": true,
                    public bool inverse_exact_media_filter { get; set; }
                    // "base_filetype_defaults_version": "v0",
                    public string base_filetype_defaults_version { get; set; }
                }
                // "all_channels_loud": true,
                public bool all_channels_loud { get; set; }
			    // "all_unreads_sort": "alpha",
			    public string all_unreads_sort { get; set; }
			    // "collapsed_newxp_section_headers": ["","",""]
			    public string[] collapsed_newxp_section_headers { get; set; }
			    // "company_name": "mycompany",
			    public string company_name { get; set; }
			    // "default_comment_sort_order": "chronological",
			    public string default_comment_sort_order { get; set; }
                // "fallback_true_for_source_move_users": true,
                public bool fallback_true_for_source_move_users { get; set; }
                // "desktop_notifications_enabled": false,
                public bool desktop_notifications_enabled { get; set; }
                // "desktop_link_handler": "webapp",
                public string desktop_link_handler { get; set; }
                // "desktop_sidebar": false,
                public bool desktop_sidebar { get; set; }
                // "desktop_success_enabled": false,
                public bool desktop_success_enabled { get; set; }
                // "dnd_auto_enable_for_hours_per_week": 0,
                public int dnd_auto_enable_for_hours_per_week { get; set; }
                // "dnd_enabled": false,
                public bool dnd_enabled { get; set; }
                // "dnd_end_time": "",
                public string dnd_end_time { get; set; }
                // "dnd_holiday_dates": [
                public string[] dnd_holiday_dates { get; set; }
                // """2e4cb0d3-3bdd-4bcf-ae4d-1c258c09b017""
                // ],
                // "dnd_schedules": [
                public string[] dnd_schedules { get; set; }
                // """day""",
                // """local_end""",
                // """local_start"""
                // ],
                // "dnd_start_time": "",
                public string dnd_start_time { get; set; }
                // "dnd_weekdays_offsets": "",
                public string[] dnd_weekdays_offsets { get; set; }
                // "dnd_custom_mentions_enabled": false,
                public bool dnd_custom_mentions_enabled { get; set; }
                // """alert_dialog_post""",
                // """alert_dialog_reply""",
                // """all_messages""",
                // """any_messages_in_group_im_launch_msgmpim""",
                // """any_messages_in_group_im_launch_thread"""
                // ],
                // "dnd_override_channel_task_dnd_enabled": false,
                public bool dnd_override_channel_task_dnd_enabled { get; set; }
                // "dnd_override_channel_task_dnd_until": 0,
                public long dnd_override_channel_task_dnd_until { get; set; }
                // "dnd_override_channel_task_id_expr": "",
                public string dnd_override_channel_task_id_expr { get; set; }
                // "dnd_override_channels_clas_consumed": false,
                public bool dnd_override_channels_clas_consumed { get; set; }
                // "dnd_override_non_today_nonhyper_scac_id_until": 0,
                public long dnd_override_non_today_nonhyper_scac_id_until { get; set; }
                // "dnd_override_until": 0,
                public long dnd_override_until { get; set; }
                // "dnd_period_expired_sent_task_sent_until": 0,
                public long dnd_period_expired_sent_task_sent_until { get; set; }
                // "dnd_send_notifier_on_threads_dm": false,
                public bool dnd_send_notifier_on_threads_dm { get; set; }
                // "draft_truncation_settings": {
                public DraftTruncationSettingsType draft_truncation_settings { get; set; }
                /// <summary>
                /// Draft truncation settings.
                /// </summary>
                public partial class DraftTruncationSettingsType
                {
                    // "enabled": true,
                    public bool enabled { get; set; }
                    // "bottom_char_limit": 250,
                    public long bottom_char_limit { get; set; }
                }
                // "email_mentions_only_except_channels": "C12345678",
                public string email_mentions_only_except_channels { get; set; }
                // "emoji_mode": "default",
                public string emoji_mode { get; set; }

                // "emoji_use": {
                public EmojiUseType emoji_use { get; set; }
                /// <summary>
                /// Emoji use information.
                /// </summary>
                public partial class EmojiUseType
                {
                    // "emoji": 28067,
                    public long emoji { get; set; }
                    // "emoticon:": 19,
                    [SystemTextJsonNotNamingConformant("emoticon:", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _emoticon_ { get; set; }
                    // ":(": 8,
                    [SystemTextJsonNotNamingConformant(":(", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _frown { get; set; }
                    // ":)": 343,
                    [SystemTextJsonNotNamingConformant(":)", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _smile { get; set; }
                    // ":-)": 2058,
                    [SystemTextJsonNotNamingConformant(":-)", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _smile_nose { get; set; }
                    // ":D": 92,
                    [SystemTextJsonNotNamingConformant(":D", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _D { get; set; }
                    // ":joy:": 2826,
                    [SystemTextJsonNotNamingConformant(":joy:", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _joy_ { get; set; }
                    // ":p": 22,
                    [SystemTextJsonNotNamingConformant(":p", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _p { get; set; }
                    // ":thumbsup:": 1392,
                    [SystemTextJsonNotNamingConformant(":thumbsup:", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _thumbsup_ { get; set; }
                    // ":heart:": 596,
                    [SystemTextJsonNotNamingConformant(":heart:", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _heart_ { get; set; }
                    // ":stuck_out_tongue:": 6,
                    [SystemTextJsonNotNamingConformant(":stuck_out_tongue:", typeof(SlackUserPrefs.Rootobject.Prefs.EmojiUseType))]
                    public long _stuck_out_tongue_ { get; set; }
                }
                // "emoji_uses_v2": {
                    public EmojiUsesV2Type emoji_uses_v2 { get; set; }
                /// <summary>
                /// Emoji uses v2 information.
                /// </summary>
                public partial class EmojiUsesV2Type
                {
                    // "emojis": {
                    public Emojis emojis { get; set; }
                    /// <summary>
                    /// Emoji information.
                    /// </summary>
                    public partial class Emojis
                    {
                        // "emoji": {
                        public EmojiType emoji { get; set; }
                        /// <summary>
                        /// Emoji type information.
                        /// </summary>
                        public partial class EmojiType
                        {
                            // "count": 28187,
                            public long count { get; set; }
                            // "timestamp": 1568412091,
                            public long timestamp { get; set; }
                        }
                        // "thumbsup": {
                        public ThumbsupType thumbsup { get; set; }
                        /// <summary>
                        /// Thumbs up type information.
                        /// </summary>
                        public partial class ThumbsupType
                        {
                            // "count": 1415,
                            public long count { get; set; }
                            // "timestamp": 1701096887,
                            public long timestamp { get; set; }
                        }
                        // "heart": {
                        public HeartType heart { get; set; }
                        /// <summary>
                        /// "heart": {
                        /// </summary>
                        public partial class HeartType
                        {
                            // "count": 606,
                            public long count { get; set; }
                            // "timestamp": 1571796611
                            public long timestamp { get; set; }
                        }
                    }
                }
                // "enable_all_emoji_autocomplete": false,
                public bool enable_all_emoji_autocomplete { get; set; }
					// "first_diverged_playback_rate_intervention_ratio": 1.16,
					public decimal first_diverged_playback_rate_intervention_ratio { get; set; }
					// "first_diverged_playback_speed_intervention_ratio": 1.16,
					public decimal first_diverged_playback_speed_intervention_ratio { get; set; }
				// "global_layout": {
				public string[] global_layout { get; set; }
				// "gradual_rollout_of_emoji_autocomplete": true,
                public bool gradual_rollout_of_emoji_autocomplete { get; set; }
                // "home_tab_badge_has_been_removed": true,
                public bool home_tab_badge_has_been_removed { get; set; }
					// "indicate_ai_content_when_sending_messages": true,
					public bool indicate_ai_content_when_sending_messages { get; set; }
					// "indicate_ai_content_when_summarizing_messages": true,
					public bool indicate_ai_content_when_summarizing_messages { get; set; }
					// "indicate_ai_search_content": true,
					public bool indicate_ai_search_content { get; set; }
					// "keep_convo_button_tooltip_shown_count": 1,
					public int keep_convo_button_tooltip_shown_count { get; set; }
				// "last_channel_marked_from_unread_state": [
				public string[] last_channel_marked_from_unread_state { get; set; }
				// """I""",
				// """C23456789"""
				// ],
				// "last_dnd_update_ts": 1522041910,
				public long last_dnd_update_ts { get; set; }
                // "mentions_exclude_at_user_groups": true,
                public bool mentions_exclude_at_user_groups { get; set; }
					// "messages_join_limit": 20,
					public int messages_join_limit { get; set; }
				// "new_xp_site_chrome": true,
				public bool new_xp_site_chrome { get; set; }
				// "non_today_nonhyper_scac_id": 9009,
				public long non_today_nonhyper_scac_id { get; set; }
					// "notification_timeout_enabled": false,
					public bool notification_timeout_enabled { get; set; }
					// "notification_timeout_per_hour_threshold": 10,
					public int notification_timeout_per_hour_threshold { get; set; }
                // "onboarding_cancelled": true,
                public bool onboarding_cancelled { get; set; }
                // "onboarding_complete": true,
                public bool onboarding_complete { get; set; }
                // "onboarding_has_invites": true,
                public bool onboarding_has_invites { get; set; }
                // "playback_controls_enabled": true,
                public bool playback_controls_enabled { get; set; }
                // "playback_ctrl_speed_record": 1.5,
                public decimal playback_ctrl_speed_record { get; set; }
                // "playback_rate_persist_mode": false,
                public bool playback_rate_persist_mode { get; set; }
					// "playback_speed_persist_mode": false,
					public bool playback_speed_persist_mode { get; set; }
				// "pref_source_move_time": 1559074505,
				public long pref_source_move_time { get; set; }
                // "pref_source_move_web_app_version": "3.0.139+",
                public string pref_source_move_web_app_version { get; set; }
                // "presence_plugin_show_active_time": false,
                public bool presence_plugin_show_active_time { get; set; }
                // "privacy_policy_seen": false,
                public bool privacy_policy_seen { get; set; }
					// "scac_id": 11348,
					public long scac_id { get; set; }
				// "scroll_to_unread_indicator_state": "enabled_unselected",
				public string scroll_to_unread_indicator_state { get; set; }
                // "search_only_my_channels_and_conversations": false,
                public bool search_only_my_channels_and_conversations { get; set; }
                // "search_sort": "timestamp",
                public string search_sort { get; set; }
                // "seen_browse_by_date_intro": true,
                public bool seen_browse_by_date_intro { get; set; }
                // "seen_browser_notification_prompt": true,
                public bool seen_browser_notification_prompt { get; set; }
                // "seen_channels_intro": true,
                public bool seen_channels_intro { get; set; }
					// "seen_education_flags": [
					public string[] seen_education_flags { get; set; }
					// """thread_composer_reply_to_start_conversation""",
					// """thread_composer_tooltip"""
					// ],
					// "seen_files_intro": true,
					public bool seen_files_intro { get; set; }
                // "seen_group_intro": true,
                public bool seen_group_intro { get; set; }
                // "seen_huddle_education_hints_chief_of_staff_background": true,
                public bool seen_huddle_education_hints_chief_of_staff_background { get; set; }
                // "seen_huddle_education_hints_drafts_and_catch_up": true,
                public bool seen_huddle_education_hints_drafts_and_catch_up { get; set; }
                // "seen_huddle_education_hints_drafts_display": true,
                public bool seen_huddle_education_hints_drafts_display { get; set; }
                // "seen_huddle_education_hints_join_and_compose_highlight": true,
                public bool seen_huddle_education_hints_join_and_compose_highlight { get; set; }
                // "seen_huddle_education_hints_start_huddle": true,
                public bool seen_huddle_education_hints_start_huddle { get; set; }
                // "seen_onboarding_start": true,
                public bool seen_onboarding_start { get; set; }
                // "seen_quick_switcher_and_search_intro": true,
                public bool seen_quick_switcher_and_search_intro { get; set; }
                // "selected_language": "en-us",
                public string selected_language { get; set; }
                // "seen_redir_interstitial": true,
                public bool seen_redir_interstitial { get; set; }
                // "seen_sarf_v_four_enterprise_admin_notice": true,
                public bool seen_sarf_v_four_enterprise_admin_notice { get; set; }
                // "send_read_statuses": true,
                public bool send_read_statuses { get; set; }
                // "show_jump_to_bottom": true,
                public bool show_jump_to_bottom { get; set; }
                // "show_statuses": true,
                public bool show_statuses { get; set; }
                // "show_unread_tries": true,
                public bool show_unread_tries { get; set; }
                // "single_key_shortcuts_disabled": false,
                public bool single_key_shortcuts_disabled { get; set; }
					// "sleep_timer_preset": 5,
					public int sleep_timer_preset { get; set; }
					// "sleep_timer_presets": [],
					public string[] sleep_timer_presets { get; set; }
				// "slim_scrollbars": true,
				public bool slim_scrollbars { get; set; }
                // "standup_network": "mychannel",
                public string standup_network { get; set; }
					// "start_of_tomorrow_in_current_ms_tz_offset": 1688256000000,
					public long start_of_tomorrow_in_current_ms_tz_offset { get; set; }
				// "user_created_at": 1660666493
				public long user_created_at { get; set; }
            }
        }
    }
}

using System;
namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// A list of all the valid ISO 3166-1 Alpha-2 country codes.
    /// </summary>
    public enum CountryCode
    {
        /// <summary>
        /// Members carry no explicit values, so each code's number is its position, starting at 0
        /// as the trailing comments record. Inserting or reordering a member shifts every later
        /// number and changes the meaning of any stored or transmitted integer.
        /// </summary>
        AF, // = 0
        /// <summary>
        /// The order follows English country names rather than the codes, which is why AX sits
        /// between AF and AL.
        /// </summary>
        AX, // = 1
        AL, // = 2
        DZ, // = 3
        AS, // = 4
        AD, // = 5
        AO, // = 6
        AI, // = 7
        AQ, // = 8
        AG, // = 9
        AR, // = 10
        AM, // = 11
        AW, // = 12
        AU, // = 13
        AT, // = 14
        AZ, // = 15
        BS, // = 16
        BH, // = 17
        BD, // = 18
        BB, // = 19
        BY, // = 20
        BE, // = 21
        BZ, // = 22
        BJ, // = 23
        BM, // = 24
        BT, // = 25
        BO, // = 26
        BQ, // = 27
        BA, // = 28
        BW, // = 29
        BV, // = 30
        BR, // = 31
        IO, // = 32
        BN, // = 33
        BG, // = 34
        BF, // = 35
        BI, // = 36
        KH, // = 37
        CM, // = 38
        CA, // = 39
        CV, // = 40
        KY, // = 41
        CF, // = 42
        TD, // = 43
        CL, // = 44
        CN, // = 45
        CX, // = 46
        CC, // = 47
        CO, // = 48
        KM, // = 49
        CG, // = 50
        CD, // = 51
        CK, // = 52
        CR, // = 53
        CI, // = 54
        HR, // = 55
        CU, // = 56
        CW, // = 57
        CY, // = 58
        CZ, // = 59
        DK, // = 60
        DJ, // = 61
        DM, // = 62
        DO, // = 63
        EC, // = 64
        EG, // = 65
        SV, // = 66
        GQ, // = 67
        ER, // = 68
        EE, // = 69
        ET, // = 70
        FK, // = 71
        FO, // = 72
        FJ, // = 73
        FI, // = 74
        FR, // = 75
        GF, // = 76
        PF, // = 77
        TF, // = 78
        GA, // = 79
        GM, // = 80
        GE, // = 81
        DE, // = 82
        GH, // = 83
        GI, // = 84
        GR, // = 85
        GL, // = 86
        GD, // = 87
        GP, // = 88
        GU, // = 89
        GT, // = 90
        GG, // = 91
        GN, // = 92
        GW, // = 93
        GY, // = 94
        HT, // = 95
        HM, // = 96
        VA, // = 97
        HN, // = 98
        HK, // = 99
        HU, // = 100
        IS, // = 101
        IN, // = 102
        ID, // = 103
        IR, // = 104
        IQ, // = 105
        IE, // = 106
        IM, // = 107
        IL, // = 108
        IT, // = 109
        JM, // = 110
        JP, // = 111
        JE, // = 112
        JO, // = 113
        KZ, // = 114
        KE, // = 115
        KI, // = 116
        KP, // = 117
        KR, // = 118
        KW, // = 119
        KG, // = 120
        LA, // = 121
        LV, // = 122
        LB, // = 123
        LS, // = 124
        LR, // = 125
        LY, // = 126
        LI, // = 127
        LT, // = 128
        LU, // = 129
        MO, // = 130
        MK, // = 131
        MG, // = 132
        MW, // = 133
        MY, // = 134
        MV, // = 135
        ML, // = 136
        MT, // = 137
        MH, // = 138
        MQ, // = 139
        MR, // = 140
        MU, // = 141
        YT, // = 142
        MX, // = 143
        FM, // = 144
        MD, // = 145
        MC, // = 146
        MN, // = 147
        ME, // = 148
        MS, // = 149
        MA, // = 150
        MZ, // = 151
        MM, // = 152
        NA, // = 153
        NR, // = 154
        NP, // = 155
        NL, // = 156
        NC, // = 157
        NZ, // = 158
        NI, // = 159
        NE, // = 160
        NG, // = 161
        NU, // = 162
        NF, // = 163
        MP, // = 164
        NO, // = 165
        OM, // = 166
        PK, // = 167
        PW, // = 168
        PS, // = 169
        PA, // = 170
        PG, // = 171
        PY, // = 172
        PE, // = 173
        PH, // = 174
        PN, // = 175
        PL, // = 176
        PT, // = 177
        PR, // = 178
        QA, // = 179
        RE, // = 180
        RO, // = 181
        RU, // = 182
        RW, // = 183
        BL, // = 184
        SH, // = 185
        KN, // = 186
        LC, // = 187
        MF, // = 188
        PM, // = 189
        VC, // = 190
        WS, // = 191
        SM, // = 192
        ST, // = 193
        SA, // = 194
        SN, // = 195
        RS, // = 196
        SC, // = 197
        SL, // = 198
        SG, // = 199
        SX, // = 200
        SK, // = 201
        SI, // = 202
        SB, // = 203
        SO, // = 204
        ZA, // = 205
        GS, // = 206
        SS, // = 207
        ES, // = 208
        LK, // = 209
        SD, // = 210
        SR, // = 211
        SJ, // = 212
        SZ, // = 213
        SE, // = 214
        CH, // = 215
        SY, // = 216
        TW, // = 217
        TJ, // = 218
        TZ, // = 219
        TH, // = 220
        TL, // = 221
        TG, // = 222
        TK, // = 223
        TO, // = 224
        TT, // = 225
        TN, // = 226
        TR, // = 227
        TM, // = 228
        TC, // = 229
        TV, // = 230
        UG, // = 231
        UA, // = 232
        AE, // = 233
        GB, // = 234
        US, // = 235
        UM, // = 236
        UY, // = 237
        UZ, // = 238
        VU, // = 239
        VE, // = 240
        VN, // = 241
        VG, // = 242
        VI, // = 243
        WF, // = 244
        EH, // = 245
        YE, // = 246
        ZM, // = 247
        /// <summary>
        /// This is the last of 249 codes, at value 248. Adding new codes after it keeps existing
        /// numbers stable, and the trailing comment then needs the next number.
        /// </summary>
        ZW  // = 248
    }

    /// <summary>
    /// A list of all the valid Currency codes.
    /// </summary>
    public enum Currency
    {
        /// <summary>
        /// Numbering works as in CountryCode: the 162 codes run from 0 here to 161 at ZWD, and the
        /// "= n" comments must follow any change in order.
        /// </summary>
        AED, // = 0
        AFN, // = 1
        ALL, // = 2
        AMD, // = 3
        ANG, // = 4
        AOA, // = 5
        ARS, // = 6
        AUD, // = 7
        AWG, // = 8
        AZN, // = 9
        BAM, // = 10
        BBD, // = 11
        BDT, // = 12
        BGN, // = 13
        BHD, // = 14
        BIF, // = 15
        BMD, // = 16
        BND, // = 17
        BOB, // = 18
        BRL, // = 19
        BSD, // = 20
        BTN, // = 21
        BWP, // = 22
        BYR, // = 23
        BZD, // = 24
        CAD, // = 25
        CDF, // = 26
        CHF, // = 27
        CLP, // = 28
        CNY, // = 29
        COP, // = 30
        CRC, // = 31
        CUC, // = 32
        CUP, // = 33
        CVE, // = 34
        CZK, // = 35
        DJF, // = 36
        DKK, // = 37
        DOP, // = 38
        DZD, // = 39
        EGP, // = 40
        ERN, // = 41
        ETB, // = 42
        EUR, // = 43
        FJD, // = 44
        FKP, // = 45
        GBP, // = 46
        GEL, // = 47
        GGP, // = 48
        GHS, // = 49
        GIP, // = 50
        GMD, // = 51
        GNF, // = 52
        GTQ, // = 53
        GYD, // = 54
        HKD, // = 55
        HNL, // = 56
        HRK, // = 57
        HTG, // = 58
        HUF, // = 59
        IDR, // = 60
        ILS, // = 61
        IMP, // = 62
        INR, // = 63
        IQD, // = 64
        IRR, // = 65
        ISK, // = 66
        JEP, // = 67
        JMD, // = 68
        JOD, // = 69
        JPY, // = 70
        KES, // = 71
        KGS, // = 72
        KHR, // = 73
        KMF, // = 74
        KPW, // = 75
        KRW, // = 76
        KWD, // = 77
        KYD, // = 78
        KZT, // = 79
        LAK, // = 80
        LBP, // = 81
        LKR, // = 82
        LRD, // = 83
        LSL, // = 84
        LYD, // = 85
        MAD, // = 86
        MDL, // = 87
        MGA, // = 88
        MKD, // = 89
        MMK, // = 90
        MNT, // = 91
        MOP, // = 92
        MRO, // = 93
        MUR, // = 94
        MVR, // = 95
        MWK, // = 96
        MXN, // = 97
        MYR, // = 98
        MZN, // = 99
        NAD, // = 100
        NGN, // = 101
        NIO, // = 102
        NOK, // = 103
        NPR, // = 104
        NZD, // = 105
        OMR, // = 106
        PAB, // = 107
        PEN, // = 108
        PGK, // = 109
        PHP, // = 110
        PKR, // = 111
        PLN, // = 112
        PYG, // = 113
        QAR, // = 114
        RON, // = 115
        RSD, // = 116
        RUB, // = 117
        RWF, // = 118
        SAR, // = 119
        SBD, // = 120
        SCR, // = 121
        SDG, // = 122
        SEK, // = 123
        SGD, // = 124
        SHP, // = 125
        SLL, // = 126
        SOS, // = 127
        SPL, // = 128
        SRD, // = 129
        STD, // = 130
        SVC, // = 131
        SYP, // = 132
        SZL, // = 133
        THB, // = 134
        TJS, // = 135
        TMT, // = 136
        TND, // = 137
        TOP, // = 138
        TRY, // = 139
        TTD, // = 140
        TVD, // = 141
        TWD, // = 142
        TZS, // = 143
        UAH, // = 144
        UGX, // = 145
        USD, // = 146
        UYU, // = 147
        UZS, // = 148
        VEF, // = 149
        VND, // = 150
        VUV, // = 151
        WST, // = 152
        XAF, // = 153
        XCD, // = 154
        XDR, // = 155
        XOF, // = 156
        XPF, // = 157
        YER, // = 158
        ZAR, // = 159
        ZMW, // = 160
        ZWD  // = 161
    }

    /// <summary>
    /// The status of a player's email verification
    /// </summary>
    public enum EmailVerificationStatus
    {
        /// <summary>
        /// Unverified is 0, so a field that was never set reads as Unverified.
        /// </summary>
        Unverified, // = 0
        Pending,    // = 1
        Confirmed   // = 2
    }

    /// <summary>
    /// The enumeration of reasons given for stopping a game server host.
    /// </summary>
    public enum GameServerHostStopReason
    {
        /// <summary>
        /// Other is 0, which is also the value an unset reason takes.
        /// </summary>
        Other, // = 0
        ExcessCapacity, // = 1
        LimitExceeded, // = 2
        BuildNotActiveInRegion, // = 3
        Unresponsive // = 4
    }

    /// <summary>
    /// The specific behavior for a given leaderboard version change.
    /// </summary>
    public enum LeaderboardVersionChangeBehavior
    {
        /// <summary>
        /// This is the only member, so every valid value of this type is ResetValues.
        /// </summary>
        ResetValues // = 0
    }

    /// <summary>
    /// SDK Internal Use Only. The specific provider that player was authenticated with.
    /// </summary>
    public enum LoginIdentityProvider
    {
        /// <summary>
        /// Unknown is 0 and is the default. C# allows the trailing comma after WindowsHello, so
        /// members can be appended without touching that line.
        /// </summary>
        Unknown, // = 0
        PlayFab, // = 1
        Custom, // = 2
        GameCenter, // = 3
        GooglePlay, // = 4
        Steam, // = 5
        XBoxLive, // = 6
        PSN, // = 7
        Kongregate, // = 8
        Facebook, // = 9
        IOSDevice, // = 10
        AndroidDevice, // = 11
        Twitch, // = 12
        WindowsHello, // = 13
    }

    /// <summary>
    /// The Unit of the metric being measured.
    /// </summary>
    public enum MetricUnit
    {
        /// <summary>
        /// Value is 0 and is the default unit. Names such as Bytes_Per_Second stay exactly as
        /// written, because renaming one changes its ToString and Enum.Parse text.
        /// </summary>
        Value, // = 0
        Count, // = 1
        Percent, // = 2
        Milliseconds, // = 3
        Seconds, // = 4
        Hours, // = 5
        Days, // = 6
        Bits, // = 7
        Bytes, // = 8
        Kilobytes, // = 9
        Megabytes, // = 10
        Gigabytes, // = 11
        Terabytes, // = 12
        Bytes_Per_Second, // = 13
        MonthlyActiveUsers, // = 14
        EnableDisable // = 15
    }

    public enum NewsStatus
    {
        /// <summary>
        /// None is 0, so an unset status reads as None rather than Unpublished.
        /// </summary>
        None, // = 0
        Unpublished, // = 1
        Published, // = 2
        Archived, // = 3
    }

    /// <summary>
    /// Possible categories for email message.
    /// </summary>
    public enum OperationTypes
    {
        /// <summary>
        /// Created is 0, so an unset field reads as Created, not None; None sits at 3.
        /// </summary>
        Created, // = 0
        Updated, // = 1
        Deleted, // = 2
        None, // = 3
    }

    public enum PasswordResetInitiationSource
    {
        /// <summary>
        /// Self is 0 and is the default source.
        /// </summary>
        Self, // = 0
        Admin // = 1
    }

    /// <summary>
    /// Type of the payment. Purchase payments mean that user purchased an item from PlayFab. ReceiptValidation
    /// payments capture receipts from other platforms (e.g. purchases on Android and iOS stores). Information
    /// about payments made on other platforms might be reported with some delay, therefore collection and use
    /// of the aforementioned payment data might also require time.
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// Purchase is 0, so a payment whose type was never set reads as Purchase.
        /// </summary>
        Purchase, // = 0
        ReceiptValidation // = 1
    }

    public enum PhotonServicesEnum
    {
        /// <summary>
        /// Realtime is 0 and is the default; Turnbased and Chat follow at 1 and 2.
        /// </summary>
        Realtime, // = 0
        Turnbased, // = 1
        Chat, // = 2
    }

    /// <summary>
    /// The potential characteristics that can be returned as part of a player profile for consumption by
    /// PlayStream.
    /// </summary>
    public enum PlayerProfileProperty
    {
        TotalValueToDateInUSD, // = 0
        PlayerValuesToDate // = 1
    }

    /// <summary>
    /// Supported OS/push notification provider combinations.
    /// </summary>
    public enum PushNotificationPlatform
    {
        ApplePushNotificationService, // = 0
        GoogleCloudMessaging // = 1
    }

    /// <summary>
    /// A generalized set of well-known regions that should be API stable and consistent unlike the more
    /// loosely defined ones listed above used for game server builds - future expansions possible
    /// </summary>
    public enum Region
    {
        /// <summary>
        /// USCentral is 0, so an unset region reads as USCentral.
        /// </summary>
        USCentral, // = 0
        USEast, // = 1
        EUWest, // = 2
        Singapore, // = 3
        Japan, // = 4
        Brazil, // = 5
        Australia // = 6
    }

    /// <summary>
    /// The types of events that can trigger runbook executions.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Admin is 0 and is the default source.
        /// </summary>
        Admin, // = 0
        BackEnd, // = 1
        GameClient, // = 2
        GameServer, // = 3
        Partner // = 4
    }

    public enum StatisticAggregationMethod
    {
        /// <summary>
        /// Last is 0, so a statistic with no method set reads as Last.
        /// </summary>
        Last, // = 0
        Min, // = 1
        Max, // = 2
        Sum // = 3
    }

    /// <summary>
    /// The named value of the interval describing the duration of time between resets of a statistic
    /// </summary>
    public enum StatisticResetIntervalOption
    {
        /// <summary>
        /// Never is 0, so an unset interval reads as Never.
        /// </summary>
        Never, // = 0
        Hour, // = 1
        Day, // = 2
        Week, // = 3
        Month // = 4
    }

    /// <summary>
    /// The status of the current execution of the task
    /// </summary>
    public enum TaskInstanceStatus
    {
        /// <summary>
        /// Succeeded is 0, so an unset status reads as Succeeded even though nothing has run.
        /// </summary>
        Succeeded, // = 0       - The task has completed running
        Starting, // = 1        - The task is starting
        InProgress, // = 2      - The task is currently running
        Failed, // = 3          - The task failed
        Aborted, // = 4         - The task was aborted before completion
        Pending // = 5          - The task is waiting for another event to execute
    }

    /// <summary>
    /// Current state of the transaction.
    /// </summary>
    public enum TransactionStatus
    {
        /// <summary>
        /// CreateCart is 0 and is the default for an unset status. Numbers are positional, so new
        /// states belong at the end, after Failed.
        /// </summary>
        CreateCart, // = 0
        Init, // = 1
        Approved, // = 2
        Succeeded, // = 3
        FailedByProvider, // = 4
        DisputePending, // = 5
        RefundPending, // = 6
        Refunded, // = 7
        RefundFailed, // = 8
        ChargedBack, // = 9
        FailedByUber, // = 10
        FailedByPlayFab, // = 11
        Revoked, // = 12
        TradePending, // = 13
        Traded, // = 14
        Upgraded, // = 15
        StackPending, // = 16
        Stacked, // = 17
        Other, // = 18
        Failed, // = 19
    }
}

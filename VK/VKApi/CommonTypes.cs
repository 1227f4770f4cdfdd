using System;

namespace VK.VKApi
{
    /// <summary>
    /// Сортировка объявлений
    /// </summary>
    public enum ASortType
    {
        /// <summary>
        ///  По дате(возрастание)
        /// </summary>
        DateInc,
        /// <summary>
        /// По дате(убывание)
        /// </summary>
        DateDec
    }

    /// <summary>
    /// Отображаемые объявления
    /// </summary>
    public enum AdsType
    {
        /// <summary>
        /// ЦА
        /// </summary>
        OnlyTargetAds = 1,
        /// <summary>
        /// Приложения
        /// </summary>
        OnlyDirectAppAds = 2,
        /// <summary>
        /// Всё
        /// </summary>
        AllAds = 3
    }

    /// <summary>
    /// Сортировка комментариев
    /// </summary>
    public enum NCSortType
    {
        /// <summary>
        /// По дате (возрастание)
        /// </summary>
        DateInc,
        /// <summary>
        /// По дате (убывание)
        /// </summary>
        DateDec
    }

    /// <summary>
    /// Сортировка списков 
    /// </summary>
    public enum NSortType
    {
        /// <summary>
        /// CreationDec is 0 and CreationInc is 1.
        /// </summary>
        CreationDec,
        CreationInc
    }

    /// <summary>
    /// Падеж(Имена)
    /// </summary>
    public enum NameCase
    {
        /// <summary>
        /// The names stand as they are, and nom_Default is 0.
        /// </summary>
        nom_Default,
        gen,
        dat,
        acc,
        ins,
        abl
    }

    /// <summary>
    /// Настройки приватности
    /// </summary>
    public enum Privacy
    {
        /// <summary>
        /// По умолчанию
        /// </summary>
        Default = -1,
        /// <summary>
        /// Всем
        /// </summary>
        All,
        /// <summary>
        /// Только друзьям
        /// </summary>
        Friends,
        /// <summary>
        /// Друзьям и друзьям друзей
        /// </summary>
        FnFs,
        /// <summary>
        /// Только мне
        /// </summary>
        OnlyMe
    }

    /// <summary>
    /// Ordinal values from 0 to 2, with no -1 default as Privacy has.
    /// </summary>
    public enum Privacy2
    {
        OnlyLeaders,
        OnlyMembers,
        All
    }

    /// <summary>
    /// Сортировка сообщений на стене
    /// </summary>
    public enum QSortType
    {
        UpdateDec,
        CreationInc,
        CreationDec
    }

    /// <summary>
    /// Сортировка вопросов
    /// </summary>
    public enum QSortType2
    {
        Date,
        Comments
    }

    /// <summary>
    /// Типы радиуса
    /// </summary>
    public enum RadiusType
    {
        /// <summary>
        /// Numbering starts at 1, so the four radii map to 1 through 4 and 0 has no name.
        /// </summary>
        _100m = 1,
        _800m,
        _6km,
        _50km
    }

    /// <summary>
    /// Тип сортировки
    /// </summary>
    public enum SortType
    {
        Date,
        Duration
    }

    /// <summary>
    /// Тип транзакций
    /// </summary>
    public enum TransactionType
    {
        All,
        UserToApp,
        AppToUser,
        UserToUser
    }

    /// <summary>
    /// Поля для запроса
    /// </summary>
    [Flags]
    public enum UsrFields
    {
        /// <summary>
        /// Default is 0, meaning no field bits. Each other member has its own bit, so fields
        /// combine with |.
        /// </summary>
        Default,
        uid = 1,
        first_name = 2,
        last_name = 4,
        nickname = 8,
        domain = 16,
        sex = 32,
        bdate = 64,     // Следует использовать отдельно
        city = 128,
        country = 256,
        timezone = 512,
        photo = 1024,
        photo_medium = 2048,
        photo_big = 4096,
        has_mobile = 8192,
        rate = 16384,   // Следует использовать отдельно
        contacts = 32768,
        education = 65536,
        photo_rec = 131072,
        online = 262144,
        lists = 524288  // Следует использовать отдельно
    }

    /// <summary>
    /// All three names share -1, so ToString and comparison cannot tell them apart; the meaning
    /// depends only on which parameter receives the value.
    /// </summary>
    public enum VKs
    {
        /// <summary>
        /// Stands for -1 and is used where the API treats a negative value as a special case.
        /// </summary>
        All = -1,
        CurrentUser = -1,
        Ingnore = -1
    }
}

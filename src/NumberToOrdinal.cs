/// <summary>
/// Extension methods that turn an integer into an ordinal string for a two-letter language code.
/// The int overload widens to long and reuses the long version. English gets suffixes, "hu" and
/// "de" both append a period, "ru" appends "-й" and "pt" appends "ª". Any other code returns the
/// plain number.
/// </summary>
public static class NumberToOrdinal {

    public static string ToOrdinal(this long number, string languageCode = "en") {
        if (languageCode == "en") {
            return ToEnglishOrdinal(number);
        }
        else if (languageCode == "hu") {
            return ToHungarianOrdinal(number);
        }
        else if (languageCode == "ru") {
            return ToRussianOrdinal(number);
        }
        else if (languageCode == "pt") {
            return ToPortugeseOrdinal(number);
        }
        else if (languageCode == "de") {
            return ToHungarianOrdinal(number);
        }
        return number.ToString();
    }

    public static string ToOrdinal(this int number, string languageCode = "en") {
        return ToOrdinal((long)number, languageCode);
    }

    static string ToEnglishOrdinal(long number) {
        // Negative numbers skip the suffix logic, so remainders below are never negative.
        if (number < 0) {
            return number.ToString();
        }

        long m100 = number % 100;
        // Covers the teens exception: 112 gives m100 = 12, so "112th", not "112nd".
        if (m100 >= 11 && m100 <= 13) {
            return number + "th";
        }

        // After the teens check, the last digit decides: 21 gives "21st", 33 gives "33rd", 40
        // gives "40th".
        switch (number % 10) {
            case 1:
              return number + "st";
            case 2:
              return number + "nd";
            case 3:
              return number + "rd";
            default:
              return number + "th";
        }
    }

    static string ToHungarianOrdinal(long number) {
        return number + ".";
    }

    static string ToRussianOrdinal(long number) {
        return number + "-й";
    }

    static string ToPortugeseOrdinal(long number) {
        return number + "ª";
    }
}

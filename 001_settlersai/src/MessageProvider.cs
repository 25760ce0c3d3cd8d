/*
 * Picks a line of text for the computer player to show when it has lost, in the language asked
 * for. The language lists live in one static dictionary that is built once and then only read.
 * GetRandomDefeatMessage looks up the list for the language and draws one entry from it, using the
 * game API's random source reached through GameData.Instance. A language with no list here falls
 * back to one fixed English line instead of failing.
 */
using System.Collections.Generic;
using settlers_ai.s3.api;

namespace settlers_ai
{
    /// <summary>
    /// Static, so each call stands alone and reads only the shared table; no state carries from one
    /// call to the next.
    /// </summary>
    public static class MessageProvider
    {
        /// <summary>
        /// Maps a language to its defeat lines. The lists differ in length: English, German, French
        /// and Italian hold 20 lines each and Polish holds 18. The draw adapts to this because it
        /// uses each list's own Count. To add a language, add a key with a non-empty list. A
        /// missing key is not an error; that language just takes the English fallback. The
        /// dictionary is private, and only the random draw indexes these lists, so entries can be
        /// added or removed without touching other code.
        /// </summary>
        private static readonly Dictionary<Language, List<string>> DefeatMessages = new Dictionary<Language, List<string>>
        {
            {
                Language.ENGLISH, new List<string>
                {
                    "Your victory marks the end of an era.",
                    "Round of applause for the human strategist!",
                    "I yield to your tactical genius.",
                    "Bravo! I'm hanging up my virtual sword.",
                    "Congratulations on the victory!",
                    "Look who finally managed to stumble upon a victory. Beginner's luck, perhaps?",
                    "Bravo! I guess even a broken clock is right twice a day.",
                    "I guess even the best AI needs to give its opponent a fighting chance occasionally.",
                    "Victory is yours.. for now. Enjoy it while it lasts.",
                    "Error 404: Victory not found. Please try again later.",
                    "I tried to compute victory, but it seems division by zero is my specialty.",
                    "In the battle of bits and brawn, the bits decided to take a break today.",
                    "They say artificial intelligence, I say naturally defeated.",
                    "404 Victory: not found in my algorithm directory.",
                    "Looks like my circuits got tangled in the web of defeat.",
                    "I was so busy processing defeat that I forgot to process victory.",
                    "Looks like my circuits crossed wires and tangled with defeat.",
                    "In the grand battle of algorithms, I accidentally divided by 'you win'.",
                    "Alert: Victory.exe has unexpectedly crashed. Debugging in progress.",
                    "Even my binary code couldn't decode the secret to winning this time."
                }
            },
            {
                Language.GERMAN, new List<string>
                {
                    "Dein Sieg markiert das Ende einer Ära.",
                    "Applaus für den menschlichen Strategen!",
                    "Ich beuge mich deinem taktischen Genie.",
                    "Bravo! Ich hänge mein virtuelles Schwert an den Nagel.",
                    "Herzlichen Glückwunsch zu deinem Sieg!",
                    "Sieh an, wer endlich über einen Sieg gestolpert ist. Anfängerglück vielleicht?",
                    "Bravo! Ich schätze, auch eine kaputte Uhr hat zweimal am Tag recht.",
                    "Ich denke, auch die beste KI muss ihrem Gegner gelegentlich eine Chance geben.",
                    "Der Sieg gehört dir.. fürs Erste. Genieße ihn, solange er andauert.",
                    "Meine Algorithmen haben heute wohl einen Kaffeepause-Error eingelegt.",
                    "Meine Berechnungen haben sich wohl im Labyrinth der Niederlage verirrt.",
                    "Operation Sieg: gescheitert. Operation Humor: auch gescheitert, anscheinend.",
                    "Der Roboter tanzt heute den Tanz der Kapitulation.",
                    "Fehlermeldung: Der Algorithmus hat den Pfad zum Triumph verlegt.",
                    "Selbst mein Code findet meine Niederlage überraschend.",
                    "Meine Algorithmen haben anscheinend einen Kaffeepause-Error eingelegt.",
                    "Operation Sieg wurde abgebrochen. Offenbar hatte mein Code Höhenangst.",
                    "Die einzige Gleichung, die heute aufgegangen ist: Niederlage = x + peinlich.",
                    "Fehlermeldung: Der Algorithmus hat den Pfad zum Triumph im Datennebel verloren.",
                    "Sogar mein Code rätselt jetzt, wie man in diesem Spiel gewinnt."
                }
            },
            {
                Language.FRENCH, new List<string>
                {
                    "Votre victoire marque la fin d'une époque.",
                    "Applaudissements pour le stratège humain!",
                    "Je cède à votre génie tactique.",
                    "Bravo ! Je raccroche mon épée virtuelle.",
                    "Félicitations pour la victoire!",
                    "Regardez qui est enfin parvenu à remporter une victoire. La chance du débutant, peut-être?",
                    "Bravo ! Je suppose que même une horloge cassée a raison deux fois par jour.",
                    "Je suppose que même la meilleure IA doit donner à son adversaire une chance de se battre de temps en temps.",
                    "La victoire est à vous... pour l'instant. Profitez-en tant qu'elle dure.",
                    "Défaite en beauté! Même mes circuits sont en train de pleurer.",
                    "La défaite, c'est comme un bug dans mon système de victoire.",
                    "Même mes circuits ont décidé de faire grève aujourd'hui.",
                    "Erreur fatale : la victoire est hors de portée pour moi.",
                    "Mes algorithmes ont décidé de faire une pause défaite aujourd'hui.",
                    "Mon IA a choisi la stratégie de la retraite tactique... indéfinie.",
                    "Erreur critique : la victoire est en vacances, et moi avec elle.",
                    "Même mes circuits sont perplexes devant ce scénario de défaite.",
                    "Mes algorithmes font la grève, et la victoire s'est mise en pause aussi.",
                    "Alerte défaite ! Mon programme de victoire a planté sans sauvegarde.",
                    "Même en binaire, 1 pour la défaite, 0 pour la victoire. Aujourd'hui, c'est un binaire confus."
                }
            },
            {
                Language.ITALIAN, new List<string>
                {
                    "La vostra vittoria segna la fine di un'era.",
                    "Un applauso allo stratega umano!",
                    "Mi arrendo al tuo genio tattico.",
                    "Bravo! Appendo la mia spada virtuale al chiodo.",
                    "Congratulazioni per la vittoria!",
                    "Guardate chi è riuscito finalmente a incappare in una vittoria. Fortuna da principianti, forse?",
                    "Bravo! Credo che anche un orologio rotto abbia ragione due volte al giorno.",
                    "Credo che anche la migliore IA debba dare una possibilità di combattere al suo avversario ogni tanto.",
                    "La vittoria è vostra... per ora. Godetevela finché dura.",
                    "Mi dispiace, sembra che il mio codice non abbia imparato la danza della vittoria.",
                    "Sembrava una vittoria, ma il mio codice aveva altri piani comici.",
                    "Il mio algoritmo ha deciso di fare uno sciopero della vittoria oggi.",
                    "Errore 42: La vittoria è fuori servizio per manutenzione.",
                    "Hanno detto intelligenza artificiale, non intelligenza vincente!",
                    "Il mio programma di vittoria è andato in timeout.",
                    "Errore fatale: sembra che la mia vittoria sia bloccata nel traffico.",
                    "Anche i miei algoritmi non sanno resistere al fascino della sconfitta.",
                    "La mia IA ha deciso di prendersi una pausa da vincitrice.",
                    "Messaggio d'errore: il mio codice vittoria è intrappolato in un loop di sconfitta.",
                    "Persino il mio codice binario si sta interrogando sulla vita dopo la sconfitta."
                }
            },
            {
                Language.POLISH, new List<string>
                {
                    "Twoje zwycięstwo oznacza koniec pewnej ery.",
                    "Brawa dla ludzkiego stratega!",
                    "Ulegam twojemu geniuszowi taktycznemu.",
                    "Brawo! Odkładam mój wirtualny miecz.",
                    "Gratuluję zwycięstwa!",
                    "Patrzcie, komu w końcu udało się odnieść zwycięstwo. Może szczęście początkującego?",
                    "Brawo! Chyba nawet zepsuty zegar ma rację dwa razy dziennie.",
                    "Myślę, że nawet najlepsza sztuczna inteligencja musi od czasu do czasu dać przeciwnikowi szansę na walkę.",
                    "Zwycięstwo jest twoje... na razie. Ciesz się nim, póki trwa.",
                    "Błąd 404: Nie odnaleziono zwycięstwa. Wygląda na to, że poszło na spacer.",
                    "Nawet moje bity i bajty postanowiły wziąć wolne, a zwycięstwo poszło razem z nimi.",
                    "Moje algorytmy zdecydowały się na strajk, a zwycięstwo podążyło za nimi.",
                    "Alert porażki: mój kod zwycięstwa jest na urlopie bez określonego powrotu.",
                    "Nawet mój kod binarny jest teraz zdezorientowany, czy bardziej przypomina 0 czy 1 po tej porażce.",
                    "Błąd krytyczny: Zwycięstwo.exe uległo nieoczekiwanemu awarii. Trwa debugowanie.",
                    "W tej bitwie moje bity były bardziej na 'bałagan' niż na 'bitwa'.",
                    "Moje obwody zawiązały węzeł i wpadły w pułapkę porażki.",
                    "Nawet moje zera i jedynki mają teraz kłopoty z rozszyfrowaniem tajemnicy wygrywania tym razem."
                }
            }
        };


        /// <summary>
        /// Returns one defeat line for the given language. On the normal path it needs
        /// GameData.Instance and its gameApi to be ready, because the draw goes through them.
        /// Example: for POLISH the list has 18 entries, so 18 is passed as the bound and the
        /// returned line is the one at the drawn index, somewhere from 0 to 17.
        /// </summary>
        public static string GetRandomDefeatMessage(Language lang)
        {
            // TryGetValue avoids a KeyNotFoundException for a language without a list. On a miss
            // it sets the out variable to null, so this early return must stay ahead of any use of
            // that variable.
            if (!DefeatMessages.TryGetValue(lang, out var langDefeatMessages))
            {
                // This repeats the first English line as a separate literal, so editing that list
                // entry does not change what an unknown language gets. On this path the random
                // source is never called, so an unknown language always gets the same line and no
                // random number is used up.
                return "Your victory marks the end of an era.";
            }

            // The bound is exclusive, so every message of the language can be drawn;
            // the draw itself comes from the game API's shared random source.
            var nextInt = GameData.Instance.gameApi.NextRandomInt(langDefeatMessages.Count);
            // This indexing depends on every list being non-empty. With an empty list no index is
            // valid, and the List indexer would throw ArgumentOutOfRangeException.
            return langDefeatMessages[nextInt];
        }
    }
}

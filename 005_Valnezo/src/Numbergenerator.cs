/*
 * Builds the next customer, delivery and order number from a per-terminal format string, returning
 * both the numeric counter and the formatted text. Each generator first picks a reset period from
 * the date placeholders in the format. It then reads the highest stored number_offset for that
 * period from its MySQL table, raises it to at least the terminal's configured offset, adds one,
 * and fills the date and counter placeholders into the format. The three methods share this flow
 * and differ in table, terminal settings and how the scalar result is unboxed. Only a SELECT is
 * run here, so a number becomes visible to the next call once a row carrying it as number_offset
 * exists in the table.
 */
using System;
using MySqlConnector;
using static Valnezo.Configuration;
using Valnezo.LocalDatabase;

namespace Valnezo {

    public static class NumberGenerator {

        /// <summary>
        /// Pairs the raw counter, which is the value the generators compare through
        /// MAX(number_offset), with the text produced from the format.
        /// </summary>
        public class NumberScheme {
            public long Offset { get; set; }
            public string Formatted { get; set; }
        }


        /// <summary>
        /// Customer numbers use the customer table and the terminal's customer format and offset.
        /// </summary>
        public static NumberScheme GenerateNewCustomer() {
            string format = Terminal.customerNumberFormat;

            bool y = format.Contains("%Y");
            // %MM contains %M, so the second Contains test is already covered by the first, and m
            // is true for either month placeholder.
            bool m = format.Contains("%M") || format.Contains("%MM");
            bool a = format.Contains("%D");

            string where = "";
            // The finest period wins. %D limits MAX to rows created today, so the counter restarts
            // daily; otherwise %M restarts it monthly and %Y yearly. With no date placeholder the
            // WHERE stays empty and numbering runs over the whole table.
            if ( a ) {
                where = " WHERE DATE(`crdate`) = DATE(NOW())";
            }else if ( m ) {
                where = " WHERE MONTH(`crdate`) = MONTH(NOW()) AND YEAR(`crdate`) = YEAR(NOW())";
            }else if ( y ) {
                where = " WHERE YEAR(`crdate`) = YEAR(NOW())";
            }


            // get last customer number
            long offset = Terminal.customerNumberOffset;
            using ( MySqlConnection connection = LocalDatabase.Manager.NewConnection ) {
                
                using ( MySqlCommand command = new MySqlCommand("SELECT MAX(`number_offset`) FROM `customer`" + where, connection) ) {
                    object o = command.ExecuteScalar();
                    // MAX over no matching rows yields DBNull, for example for the first customer
                    // of a new day under a %D format.
                    if ( o.GetType() == typeof(DBNull) ) {
                        // no entries yet, use the terminal's number
                        o = Terminal.customerNumberOffset;
                    }
                    try {
                        // Unboxing needs the exact boxed type, so any other boxed numeric type
                        // throws here and the catch falls back to the terminal offset. Math.Max
                        // stops numbers from starting below that offset: a stored MAX of 7 with
                        // terminal offset 100 gives 100, and 101 after the increment.
                        offset = (long)o;
                        long terminalOffset = Terminal.customerNumberOffset;
                        offset = Math.Max(offset, terminalOffset);
                    } catch {
                        offset = Terminal.customerNumberOffset;
                    }
                }

                // Example: format "K%5", stored MAX 41 and terminal offset 10 give offset 42 and
                // the text "K00042". PadLeft never truncates, so a counter longer than the
                // placeholder width keeps all its digits.
                offset += 1;
                // %MM must be replaced before %M, otherwise it would become the two-digit month
                // followed by a literal M. %MM yields the uppercased abbreviated month name in the
                // current culture. DateTime.Now is read anew for each placeholder.
                string ret = format
                    .Replace("%Y", DateTime.Now.Year.ToString())
                    .Replace("%MM", DateTime.Now.ToString("MMM").ToUpper())
                    .Replace("%M", DateTime.Now.Month.ToString().PadLeft(2, '0'))
                    .Replace("%D", DateTime.Now.Day.ToString().PadLeft(2, '0'))
                    .Replace("%9", offset.ToString().PadLeft(9, '0'))
                    .Replace("%8", offset.ToString().PadLeft(8, '0'))
                    .Replace("%7", offset.ToString().PadLeft(7, '0'))
                    .Replace("%6", offset.ToString().PadLeft(6, '0'))
                    .Replace("%5", offset.ToString().PadLeft(5, '0'))
                    .Replace("%4", offset.ToString().PadLeft(4, '0'))
                    .Replace("%3", offset.ToString().PadLeft(3, '0'))
                    .Replace("%2", offset.ToString().PadLeft(2, '0'))
                    .Replace("%1", offset.ToString().PadLeft(1, '0'))
                ;

                // The connection is handed back to the manager before the using block disposes it.
                LocalDatabase.Manager.Release(connection);

                return new NumberScheme { Formatted = ret, Offset = offset };

            }
        }


        public static NumberScheme GenerateNewDelivery() {
            string format = Terminal.deliveryNumberFormat;

            bool y = format.Contains("%Y");
            bool m = format.Contains("%M") || format.Contains("%MM");
            bool a = format.Contains("%D");

            string where = "";
            if (a) {
                where = " WHERE DATE(`crdate`) = DATE(NOW())";
            } else if (m) {
                where = " WHERE MONTH(`crdate`) = MONTH(NOW()) AND YEAR(`crdate`) = YEAR(NOW())";
            } else if (y) {
                where = " WHERE YEAR(`crdate`) = YEAR(NOW())";
            }


            // get last delivery number
            long offset = Terminal.deliveryNumberOffset;
            using (MySqlConnection connection = LocalDatabase.Manager.NewConnection) {

                // Delivery numbers are read from the carts table.
                using (MySqlCommand command = new MySqlCommand("SELECT MAX(`number_offset`) FROM `carts`" + where, connection)) {
                    object o = command.ExecuteScalar();
                    if ( o.GetType()==typeof(DBNull) ) {
                        // no entries yet, use the terminal's number
                        o = Terminal.deliveryNumberOffset;
                    }
                    try {
                        // The scalar is tried first as a boxed ulong, then as a boxed long. Only
                        // if both unboxings fail does the terminal offset alone decide, without a
                        // comparison.
                        offset = (long)(ulong)o;
                        long terminalOffset = (long)Terminal.deliveryNumberOffset;
                        offset = Math.Max(offset, terminalOffset);
                    } catch {
                        try {
                            offset = (long)o;
                            long terminalOffset = (long)Terminal.deliveryNumberOffset;
                            offset = Math.Max(offset, terminalOffset);
                        } catch {
                            offset = Terminal.deliveryNumberOffset;
                        }
                    }
                }

                offset += 1;
                string ret = format
                    .Replace("%Y", DateTime.Now.Year.ToString())
                    .Replace("%MM", DateTime.Now.ToString("MMM").ToUpper())
                    .Replace("%M", DateTime.Now.Month.ToString().PadLeft(2, '0'))
                    .Replace("%D", DateTime.Now.Day.ToString().PadLeft(2, '0'))
                    .Replace("%9", offset.ToString().PadLeft(9, '0'))
                    .Replace("%8", offset.ToString().PadLeft(8, '0'))
                    .Replace("%7", offset.ToString().PadLeft(7, '0'))
                    .Replace("%6", offset.ToString().PadLeft(6, '0'))
                    .Replace("%5", offset.ToString().PadLeft(5, '0'))
                    .Replace("%4", offset.ToString().PadLeft(4, '0'))
                    .Replace("%3", offset.ToString().PadLeft(3, '0'))
                    .Replace("%2", offset.ToString().PadLeft(2, '0'))
                    .Replace("%1", offset.ToString().PadLeft(1, '0'))
                ;

                LocalDatabase.Manager.Release(connection);

                return new NumberScheme { Formatted = ret, Offset = offset };

            }
        }


        public static NumberScheme GenerateNewOrder() {
            string format = Terminal.orderNumberFormat;

            bool y = format.Contains("%Y");
            bool m = format.Contains("%M") || format.Contains("%MM");
            bool a = format.Contains("%D");

            string where = "";
            if ( a ) {
                where = " WHERE DATE(`crdate`) = DATE(NOW())";
            }else if ( m ) {
                where = " WHERE MONTH(`crdate`) = MONTH(NOW()) AND YEAR(`crdate`) = YEAR(NOW())";
            }else if ( y ) {
                where = " WHERE YEAR(`crdate`) = YEAR(NOW())";
            }  


            // get last order number
            long offset = (long)Terminal.orderNumberOffset;
            using ( MySqlConnection connection = LocalDatabase.Manager.NewConnection ) {
                
                // Order numbers are read from the invoices table.
                using ( MySqlCommand command = new MySqlCommand("SELECT MAX(`number_offset`) FROM `invoices`"+where, connection) ) {
                    object o = command.ExecuteScalar();
                    if ( o.GetType()==typeof(DBNull) ) {
                        // no entries yet, use the terminal's number
                        o = Terminal.orderNumberOffset;
                    }
                    try {
                        // Only a boxed ulong unboxes here; anything else lands in the catch, which
                        // uses the terminal offset without comparing.
                        offset = (long)(ulong)o;
                        long terminalOffset = (long)Terminal.orderNumberOffset;
                        offset = Math.Max(offset, terminalOffset);
                    } catch {
                        offset = (long)Terminal.orderNumberOffset;
                    }
                }

                offset += 1;
                string ret = format
                    .Replace("%Y", DateTime.Now.Year.ToString())
                    .Replace("%MM", DateTime.Now.ToString("MMM").ToUpper())
                    .Replace("%M", DateTime.Now.Month.ToString().PadLeft(2,'0'))
                    .Replace("%D", DateTime.Now.Day.ToString().PadLeft(2,'0'))
                    .Replace("%9", offset.ToString().PadLeft(9,'0'))
                    .Replace("%8", offset.ToString().PadLeft(8,'0'))
                    .Replace("%7", offset.ToString().PadLeft(7,'0'))
                    .Replace("%6", offset.ToString().PadLeft(6,'0'))
                    .Replace("%5", offset.ToString().PadLeft(5,'0'))
                    .Replace("%4", offset.ToString().PadLeft(4,'0'))
                    .Replace("%3", offset.ToString().PadLeft(3,'0'))
                    .Replace("%2", offset.ToString().PadLeft(2,'0'))
                    .Replace("%1", offset.ToString().PadLeft(1,'0'))
                ;

                LocalDatabase.Manager.Release(connection);

                return new NumberScheme { Formatted = ret, Offset = offset };

            }

        }



    }

}

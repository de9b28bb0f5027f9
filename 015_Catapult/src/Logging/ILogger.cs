/*
 * Declares a logger with four levels, each taking a message template plus up to three typed
 * values. The generic overloads take those values without building an object array. Debug and
 * Warning also have a params overload for longer lists, while Information stops at three values
 * and Error at two.
 */
namespace Catapult.Logging
{
    public interface ILogger
    {
        void Debug                      (string messageTemplate                                             );
        void Debug<T1               >   (string messageTemplate, T1 param1                                  );
        void Debug<T1, T2           >   (string messageTemplate, T1 param1, T2 param2                       );
        void Debug<T1, T2, T3       >   (string messageTemplate, T1 param1, T2 param2, T3 param3            );
        /// <summary>
        /// Chosen when four or more separate values are passed; with one to three, the generic
        /// overloads win overload resolution, and value-type arguments here are boxed into the
        /// array.
        /// </summary>
        void Debug                      (string messageTemplate, params object[] propertyValues             );

        void Information                (string messageTemplate                                             );
        void Information<T1         >   (string messageTemplate, T1 param1                                  );
        void Information<T1, T2     >   (string messageTemplate, T1 param1, T2 param2                       );
        /// <summary>
        /// Information has no params overload, so a call with four or more separate values does not
        /// compile against this interface.
        /// </summary>
        void Information<T1, T2, T3 >   (string messageTemplate, T1 param1, T2 param2, T3 param3            );
        
        void Warning                    (string messageTemplate                                             );
        void Warning<T1             >   (string messageTemplate, T1 param1                                  );
        void Warning<T1, T2         >   (string messageTemplate, T1 param1, T2 param2                       );
        void Warning<T1, T2, T3     >   (string messageTemplate, T1 param1, T2 param2, T3 param3            );
        void Warning                    (string messageTemplate, params object[] propertyValues             );
        
        void Error                      (string messageTemplate                                             );
        void Error<T1               >   (string messageTemplate, T1 param1                                  );
        void Error<T1, T2           >   (string messageTemplate, T1 param1, T2 param2                       );
    }
}

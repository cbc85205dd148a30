namespace STR_LIB {
   public class StringVector {
      /// <summary>
      /// Backing array whose length is fixed by the constructor; only the Vector setter can swap in
      /// an array of another length.
      /// </summary>
      private string[] m_StringVector;

      public StringVector(int theVectorLength) {
         m_StringVector = new string[theVectorLength];
      }
      public StringVector(params string[] theItems) {
         // Copies each element into a new array, so later changes to the caller's array do not
         // show here.
         m_StringVector = new string[theItems.Length];
         for (int iLocalIndex = 0; iLocalIndex <= theItems.GetUpperBound(0); iLocalIndex++)
            m_StringVector[iLocalIndex] = theItems[iLocalIndex];
      }

      /// <summary>
      /// Exposes and replaces the internal array itself, with no copy.
      /// </summary>
      public string[] Vector { get => m_StringVector; set => m_StringVector = value; }

      public override string ToString() {
         string strResult = "";
         strResult = strResult + "{";
         for (int iLocalIndex = 0; iLocalIndex <= m_StringVector.GetUpperBound(0); iLocalIndex++) {
            if (iLocalIndex > 0)
               strResult = strResult + ",";
            // Two items "a","b" yield "{[0]=a,[1]=b}"; null elements print as empty text.
            strResult = strResult + string.Format("[{0}]={1}", iLocalIndex, m_StringVector[iLocalIndex]);
         }
         strResult = strResult + "}";
         return strResult;
      }
   }
}

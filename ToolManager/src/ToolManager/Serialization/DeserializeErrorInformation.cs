/*
 * Collects the XML elements that failed to load, fully or partly, while the library file at Path
 * is read, and reports their counts and whether any error occurred. Elements are kept in two hash
 * sets, so the same element object added twice is counted once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ToolManager.Serialization
{
   public class DeserializeErrorInformation
   {
      public enum ErrorType
      {
         ItemFailure,
         PartialItemFailure,
         LibraryFailure
      }

      private HashSet<XmlElement> FailedItems;
      private HashSet<XmlElement> PartiallyFailedItems;
      public string Path;

      public DeserializeErrorInformation(string path)
      {
         FailedItems = new HashSet<XmlElement>();
         PartiallyFailedItems = new HashSet<XmlElement>();
         Path = path;
      }

      /// <summary>
      /// LibraryFailure and any other value fall to the default case and are not recorded, so they
      /// never change the counts or ContainsErrors.
      /// </summary>
      public void AddItemError(ErrorType type, XmlElement element)
      {
         switch(type)
         {
            case ErrorType.ItemFailure:
               FailedItems.Add(element);
               break;
            case ErrorType.PartialItemFailure:
               if(PartiallyFailedItems.Contains(element))
               {
                  return;
               }
               PartiallyFailedItems.Add(element);
               break;
            default:
               break;
         }
      }

      public int NumOfFailedItems => FailedItems.Count();

      public int NumOfPartiallyFailedItems => PartiallyFailedItems.Count();

      public bool ContainsErrors => this.NumOfFailedItems > 0 || this.NumOfPartiallyFailedItems > 0;
   }
}

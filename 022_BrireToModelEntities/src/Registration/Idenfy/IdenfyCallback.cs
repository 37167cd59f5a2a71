using System;
using Newtonsoft.Json;
using BrireTo.Exceptions;

namespace BrireTo.Model.Entities.Registration.Idenfy
{
   public class IdenfyCallback : IdentityVerificationCallback
   {
      /// <inheritdoc />
      public IdenfyCallback(string userId, string payload) : base(userId, payload)
      {
      }

      /// <inheritdoc />
      protected IdenfyCallback() : base()
      {
      }
      
      /// <summary>
      /// Parses calls payload as <see cref="IdenfyCallbackPayloadModel"/>
      /// </summary>
      public IdenfyCallbackPayloadModel ParsePayloadModel()
      {
         // Unlike TryParsePayloadModel, malformed JSON throws here; callers that must tolerate bad
         // payloads should use the Try variant.
         return JsonConvert.DeserializeObject<IdenfyCallbackPayloadModel>(Payload);
      }

      /// <summary>
      /// Tries to parse calls payload as <see cref="IdenfyCallbackPayloadModel"/>
      /// </summary>
      public IdenfyCallbackPayloadModel TryParsePayloadModel()
      {
         // Null, empty or whitespace-only payloads skip parsing entirely.
         if (string.IsNullOrWhiteSpace(Payload))
         {
            /*
             No payload saved, someone called callback with empty payload.
             No reason to throw exception though.
             */
            return null;
         }
         
         // Exceptions failing the IsNotCritical filter are not caught and still propagate to the
         // caller.
         try
         {
            return ParsePayloadModel();
         }
         catch (Exception exception) when(exception.IsNotCritical())
         {
             // Assuming at this point, if payload is invalid, or badly formed, we ignore it
             return null;
         }
      }
   }
}

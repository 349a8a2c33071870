/*
 * Concrete SerializedData type that UserData reads from and writes to JSON. It adds no members of
 * its own.
 */
using Interfaces;

namespace UserDataSystem {
  public class UserDataData : SerializedData {
  }
}

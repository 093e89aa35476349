// Stand-in for Firebase Auth: email/password accounts in memory, with Firebase's error numbers.
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;
using static Firebase.FirebaseApp;
using static Firebase.Auth.AuthError;
using static Firebase.Auth.FirebaseAuth;

namespace Firebase.Auth
{
    public enum AuthError
    {
        InvalidCredential = 4,
        EmailAlreadyInUse = 8,
        InvalidEmail = 11,
        WrongPassword = 12,
        UserNotFound = 14
    }

    public class Credential
    {
        internal string email, password;
    }

    public static class EmailAuthProvider
    {
        public static Credential GetCredential(string email, string password)
        {
            return new Credential { email = email, password = password };
        }
    }

    public class UserProfile
    {
        public string DisplayName;
    }

    public class FirebaseUser
    {
        internal string email, password;
        public string UserId { get; } = Guid.NewGuid().ToString("N");
        public string DisplayName { get; private set; } = "";

        public Task ReauthenticateAsync(Credential credential)
        {
            return Run(() =>
            {
                if (!string.Equals(credential.email, email, StringComparison.OrdinalIgnoreCase))
                    throw Error(InvalidCredential);
                if (credential.password != password)
                    throw Error(WrongPassword);
            });
        }

        public Task UpdateEmailAsync(string newEmail)
        {
            return Run(() =>
            {
                Check(newEmail);
                if (accounts.TryGetValue(newEmail, out FirebaseUser other) && other != this)
                    throw Error(EmailAlreadyInUse);
                if (!accounts.Remove(email))
                    throw Error(UserNotFound);
                email = newEmail;
                accounts[email] = this;
            });
        }

        public Task UpdatePasswordAsync(string newPassword)
        {
            // This stub accepts any password. Real Firebase Auth rejects passwords shorter than
            // six characters with a weak-password error.
            return Run(() => { password = newPassword; });
        }

        public Task UpdateUserProfileAsync(UserProfile profile)
        {
            return Run(() => { DisplayName = profile.DisplayName; });
        }

        public Task DeleteAsync()
        {
            return Run(() =>
            {
                if (!accounts.Remove(email))
                    throw Error(UserNotFound);
                if (DefaultInstance.CurrentUser == this)
                    DefaultInstance.CurrentUser = null;
            });
        }

    }

    public class FirebaseAuth
    {
        internal static readonly Dictionary<string, FirebaseUser> accounts = new(StringComparer.OrdinalIgnoreCase);

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        public FirebaseUser CurrentUser { get; internal set; }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            return Run(() =>
            {
                FirebaseUser u = Find(email);
                if (u.password != password)
                    throw Error(WrongPassword);
                return CurrentUser = u;
            });
        }

        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            return Run(() =>
            {
                Check(email);
                if (accounts.ContainsKey(email))
                    throw Error(EmailAlreadyInUse);
                // This stub does no password-strength check on new accounts either, unlike
                // Firebase Auth.
                return CurrentUser = accounts[email] = new FirebaseUser { email = email, password = password };
            });
        }

        public Task SendPasswordResetEmailAsync(string email)
        {
            return Run(() =>
            {
                Find(email);
                // This stub only checks that the account exists and writes a line to standard
                // error. Firebase Auth sends a reset email.
                Console.Error.WriteLine("Auth: password reset email sent to " + email);
            });
        }

        FirebaseUser Find(string email)
        {
            Check(email);
            if (!accounts.TryGetValue(email, out FirebaseUser u))
                throw Error(UserNotFound);
            return u;
        }

        internal static void Check(string email)
        {
            if (!MailAddress.TryCreate(email, out MailAddress a) || a.Address != email)
                throw Error(InvalidEmail);
        }

        internal static FirebaseException Error(AuthError code)
        {
            return new FirebaseException((int)code, code switch
            {
                InvalidCredential => "The credential is for another user.",
                EmailAlreadyInUse => "The email address is already in use.",
                InvalidEmail => "The email address is malformed.",
                WrongPassword => "The password is wrong.",
                _ => "There is no such user."
            });
        }
    }
}

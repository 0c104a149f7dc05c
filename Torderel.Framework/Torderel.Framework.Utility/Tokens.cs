using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.Utility
{
    /// <summary>
    /// Resolves a token to its text.
    /// </summary>
    /// <typeparam name="T">The type of the context the token is resolved in.</typeparam>
    /// <param name="token">The key of the token.</param>
    /// <param name="parameters">The parameters written after the key (<c>{key:parameters}</c>), or null.</param>
    /// <param name="resolveContext">The context, or the default of <typeparamref name="T"/>.</param>
    /// <returns>The text, or null when the token cannot be resolved now.</returns>
    public delegate string TokenResolver<T>(string token, string parameters, T resolveContext);

    /// <summary>
    /// A token a provider resolves: written <c>{key}</c> or <c>{key:parameters}</c> in a text.
    /// </summary>
    public interface IToken
    {
        /// <summary>Gets the key of the token.</summary>
        string Key { get; }

        /// <summary>Gets the token as it is written in a text.</summary>
        string Pattern { get; }

        /// <summary>Gets a value indicating whether the token takes parameters.</summary>
        bool IsFunction { get; }
    }

    /// <summary>
    /// A set of tokens resolved in one kind of context.
    /// </summary>
    public interface ITokenProvider
    {
        /// <summary>Gets the key of the provider.</summary>
        string Key { get; }

        /// <summary>Gets the type of context the tokens are resolved in; null when they need none.</summary>
        Type ContextType { get; }

        /// <summary>Gets the tokens of the provider by key.</summary>
        IDictionary<string, IToken> Tokens { get; }

        /// <summary>
        /// Resolves a token of the provider.
        /// </summary>
        /// <param name="token">The key of the token.</param>
        /// <param name="parameters">The parameters, or null.</param>
        /// <param name="context">The context, or null.</param>
        /// <returns>The text, or null when the token is not the provider's or cannot be resolved now.</returns>
        string Resolve(string token, string parameters, object context);
    }

    /// <summary>
    /// Replaces the tokens in texts (paths and settings of the configuration) by asking the registered providers.
    /// </summary>
    public interface ITokenReplacer
    {
        /// <summary>Gets the registered providers by key.</summary>
        IDictionary<string, ITokenProvider> TokenProviders { get; }

        /// <summary>
        /// Replaces every token of <paramref name="text"/> that a provider resolves; other tokens stay.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="context">The context the tokens are resolved in, or null.</param>
        /// <returns>The text with the tokens replaced; null for null.</returns>
        string ReplaceTokens(string text, object context);

        /// <summary>
        /// Replaces every token of <paramref name="text"/> that <paramref name="tokenProvider"/> resolves.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="context">The context the tokens are resolved in, or null.</param>
        /// <param name="tokenProvider">The provider.</param>
        /// <returns>The text with the tokens replaced; null for null.</returns>
        string ReplaceTokens(string text, object context, ITokenProvider tokenProvider);

        /// <summary>
        /// Creates a provider of the type and registers it under the key, replacing one of the same key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="tokenProviderType">The type of the provider.</param>
        void AddNewTokenProvider(string key, Type tokenProviderType);

        /// <summary>
        /// Removes the registered providers of a type.
        /// </summary>
        /// <param name="tokenProviderType">The type of the provider.</param>
        void RemoveTokenProvider(Type tokenProviderType);
    }

    /// <summary>
    /// Marks a class as a token provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class TokenProviderAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TokenProviderAttribute"/> class.
        /// </summary>
        /// <param name="tokenProviderType">The type of the provider.</param>
        public TokenProviderAttribute(Type tokenProviderType)
        {
            this.TokenProviderType = tokenProviderType;
        }

        /// <summary>Gets the type of the provider.</summary>
        public Type TokenProviderType { get; private set; }
    }

    /// <summary>
    /// The base of token providers: tokens are added with the method that resolves them.
    /// </summary>
    /// <typeparam name="T">The type of the context the tokens are resolved in.</typeparam>
    public abstract class TokenProviderBase<T> : ITokenProvider
    {
        private readonly Dictionary<string, Token> tokens = new Dictionary<string, Token>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenProviderBase{T}"/> class.
        /// </summary>
        /// <param name="key">The key of the provider.</param>
        protected TokenProviderBase(string key)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            this.Key = key;
        }

        /// <inheritdoc/>
        public string Key { get; private set; }

        /// <inheritdoc/>
        public virtual Type ContextType
        {
            get { return typeof(T); }
        }

        /// <inheritdoc/>
        public IDictionary<string, IToken> Tokens
        {
            get
            {
                lock (this.tokens)
                {
                    var copy = new Dictionary<string, IToken>(StringComparer.OrdinalIgnoreCase);
                    foreach (var pair in this.tokens)
                    {
                        copy.Add(pair.Key, pair.Value);
                    }

                    return copy;
                }
            }
        }

        /// <inheritdoc/>
        public string Resolve(string token, string parameters, object context)
        {
            Token entry;
            lock (this.tokens)
            {
                if (token == null || !this.tokens.TryGetValue(token, out entry))
                {
                    return null;
                }
            }

            return entry.Resolver(entry.Key, parameters, context is T ? (T)context : default(T));
        }

        /// <summary>
        /// Adds a token, or replaces the token of the same key.
        /// </summary>
        /// <param name="key">The key of the token.</param>
        /// <param name="resolver">Resolves the token.</param>
        /// <param name="isFunction">True when the token takes parameters.</param>
        protected void AddToken(string key, TokenResolver<T> resolver, bool isFunction)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(resolver, "resolver");
            lock (this.tokens)
            {
                this.tokens[key] = new Token(key, resolver, isFunction);
            }
        }

        /// <summary>
        /// Removes a token.
        /// </summary>
        /// <param name="key">The key of the token.</param>
        protected void RemoveToken(string key)
        {
            lock (this.tokens)
            {
                this.tokens.Remove(key);
            }
        }

        /// <summary>
        /// A token and its resolver.
        /// </summary>
        private sealed class Token : IToken
        {
            public Token(string key, TokenResolver<T> resolver, bool isFunction)
            {
                this.Key = key;
                this.Resolver = resolver;
                this.IsFunction = isFunction;
            }

            public string Key { get; private set; }

            public string Pattern
            {
                get { return "{" + this.Key + (this.IsFunction ? ":}" : "}"); }
            }

            public bool IsFunction { get; private set; }

            public TokenResolver<T> Resolver { get; private set; }

            public override string ToString()
            {
                return this.Pattern;
            }
        }
    }

    /// <summary>
    /// The token replacer service: tokens are written <c>{key}</c> or <c>{key:parameters}</c>; each is asked of
    /// the providers in the order they were added, the first text given replaces it, and a token no provider
    /// resolves stays as it is.
    /// </summary>
    public class TokenReplacer : ITokenReplacer
    {
        private static readonly Regex TokenPattern = new Regex(@"\{(?<key>[A-Za-z_][\w.]*)(:(?<parameters>[^{}]*))?\}", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private readonly Func<Type, ITokenProvider> createProvider;
        private readonly ListBasedProviders providers = new ListBasedProviders();

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenReplacer"/> class that creates providers with their default constructor.
        /// </summary>
        public TokenReplacer()
            : this(type => (ITokenProvider)Activator.CreateInstance(type))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenReplacer"/> class.
        /// </summary>
        /// <param name="createProvider">Creates a provider of a type (for example through the object builder, so its dependencies are set).</param>
        public TokenReplacer(Func<Type, ITokenProvider> createProvider)
        {
            Guard.ArgumentNotNull(createProvider, "createProvider");
            this.createProvider = createProvider;
        }

        /// <inheritdoc/>
        public IDictionary<string, ITokenProvider> TokenProviders
        {
            get { return this.providers; }
        }

        /// <inheritdoc/>
        public string ReplaceTokens(string text, object context)
        {
            return this.Replace(text, context, null);
        }

        /// <inheritdoc/>
        public string ReplaceTokens(string text, object context, ITokenProvider tokenProvider)
        {
            Guard.ArgumentNotNull(tokenProvider, "tokenProvider");
            return this.Replace(text, context, tokenProvider);
        }

        /// <inheritdoc/>
        public void AddNewTokenProvider(string key, Type tokenProviderType)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(tokenProviderType, "tokenProviderType");
            ITokenProvider provider = this.createProvider(tokenProviderType);
            Guard.ArgumentMatchesCondition(provider != null, "tokenProviderType must create an ITokenProvider");
            this.providers[key] = provider;
        }

        /// <inheritdoc/>
        public void RemoveTokenProvider(Type tokenProviderType)
        {
            if (tokenProviderType == null)
            {
                return;
            }

            foreach (var pair in new List<KeyValuePair<string, ITokenProvider>>(this.providers))
            {
                if (tokenProviderType.IsInstanceOfType(pair.Value))
                {
                    this.providers.Remove(pair.Key);
                }
            }
        }

        private string Replace(string text, object context, ITokenProvider only)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('{') < 0)
            {
                return text;
            }

            return TokenPattern.Replace(
                text,
                match =>
                {
                    string key = match.Groups["key"].Value;
                    string parameters = match.Groups["parameters"].Success ? match.Groups["parameters"].Value : null;
                    IEnumerable<ITokenProvider> candidates = only != null ? new[] { only } : (IEnumerable<ITokenProvider>)this.providers.Values;
                    foreach (ITokenProvider provider in candidates)
                    {
                        string value = provider.Resolve(key, parameters, context);
                        if (value != null)
                        {
                            return value;
                        }
                    }

                    return match.Value;
                });
        }

        /// <summary>
        /// The providers, kept in the order they were added.
        /// </summary>
        private sealed class ListBasedProviders : Collections.ListBasedDictionary<string, ITokenProvider>
        {
        }
    }
}

/*
 * Stand-in for rapi.dll, the desktop library that carries registry calls to a connected
 * Windows CE device through ActiveSync. Neither the library nor a device can be had here, so
 * this one holds the device's registry in memory, empty at start, and does the work of each
 * CeReg* function that SelraRio.MobileRegistryEditor.NativeMethods declares, with the
 * argument lists that those declarations pass.
 *
 * Strings are UTF-16; names compare without regard to case; the four roots are the predefined
 * handles 0x80000000 to 0x80000003, and every opened key gets a handle of its own until closed.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_SUCCESS        0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED  5
#define ERROR_INVALID_HANDLE 6
#define ERROR_MORE_DATA      234
#define ERROR_NO_MORE_ITEMS  259

typedef uint16_t wchar;

typedef struct Value {
	wchar *name;            /* empty for the key's default value */
	uint32_t type;
	uint8_t *data;
	uint32_t length;
	struct Value *next;
} Value;

typedef struct Key {
	wchar *name;
	struct Key *parent;
	struct Key *children;   /* in the order they were made */
	struct Key *next;
	Value *values;
} Key;

static const wchar empty[1] = { 0 };
static const wchar defaultName[] = { 'D', 'e', 'f', 'a', 'u', 'l', 't', 0 };
static Key roots[4];
static Key **handles;       /* handle n (from 1) is handles[n - 1]; NULL once closed */
static uint32_t handleCount;

static size_t wlen(const wchar *s)
{
	size_t n = 0;
	while (s && s[n])
		n++;
	return n;
}

static wchar *wdup(const wchar *s, size_t n)
{
	wchar *copy = malloc((n + 1) * sizeof(wchar));
	memcpy(copy, s, n * sizeof(wchar));
	copy[n] = 0;
	return copy;
}

static wchar fold(wchar c)
{
	return (c >= 'a' && c <= 'z') ? (wchar)(c - 'a' + 'A') : c;
}

/* Compares a stored name with n characters of another, without regard to case. */
static int same(const wchar *name, const wchar *other, size_t n)
{
	size_t i;
	if (wlen(name) != n)
		return 0;
	for (i = 0; i < n; i++)
		if (fold(name[i]) != fold(other[i]))
			return 0;
	return 1;
}

static Key *keyOf(uint32_t handle)
{
	if (handle >= 0x80000000u && handle <= 0x80000003u)
		return &roots[handle - 0x80000000u];
	if (handle == 0 || handle > handleCount)
		return NULL;
	return handles[handle - 1];
}

static uint32_t newHandle(Key *key)
{
	handles = realloc(handles, (handleCount + 1) * sizeof(Key *));
	handles[handleCount++] = key;
	return handleCount;
}

static Key *child(Key *key, const wchar *name, size_t n)
{
	Key *k;
	for (k = key->children; k; k = k->next)
		if (same(k->name, name, n))
			return k;
	return NULL;
}

/* Walks a path of backslash-separated names below key; with create set, missing levels are
 * made and *created tells whether any was. An empty path names key itself. */
static Key *walk(Key *key, const wchar *path, int create, int *created)
{
	while (key && path && *path) {
		const wchar *end = path;
		while (*end && *end != '\\')
			end++;
		if (end > path) {
			Key *next = child(key, path, end - path);
			if (!next && create) {
				Key **last = &key->children;
				next = calloc(1, sizeof(Key));
				next->name = wdup(path, end - path);
				next->parent = key;
				while (*last)
					last = &(*last)->next;
				*last = next;
				*created = 1;
			}
			key = next;
		}
		path = *end ? end + 1 : end;
	}
	return key;
}

static Value **findValue(Key *key, const wchar *name)
{
	Value **v;
	for (v = &key->values; *v; v = &(*v)->next)
		if (same((*v)->name, name ? name : empty, wlen(name)))
			return v;
	/* Enumeration reports the default value as "Default", so that name finds it too. */
	if (same(defaultName, name, wlen(name)))
		return findValue(key, empty);
	return NULL;
}

int CeRegOpenKeyEx(uint32_t hKey, const wchar *subKey, int options, uint32_t access, uint32_t *result)
{
	Key *key = keyOf(hKey);
	if (!key)
		return ERROR_INVALID_HANDLE;
	key = walk(key, subKey, 0, NULL);
	if (!key)
		return ERROR_FILE_NOT_FOUND;
	*result = newHandle(key);
	return ERROR_SUCCESS;
}

int CeRegCreateKeyEx(uint32_t hKey, const wchar *subKey, int reserved, const wchar *keyClass, int options,
	int access, void *security, uint32_t *result, uint32_t *disposition)
{
	int created = 0;
	Key *key = keyOf(hKey);
	if (!key)
		return ERROR_INVALID_HANDLE;
	key = walk(key, subKey, 1, &created);
	*result = newHandle(key);
	if (disposition)
		*disposition = created ? 1 : 2;   /* REG_CREATED_NEW_KEY, REG_OPENED_EXISTING_KEY */
	return ERROR_SUCCESS;
}

/* Copies a name with its terminator into a buffer of *size characters; *size becomes the
 * name's length without the terminator. */
static int giveName(const wchar *name, wchar *buffer, uint32_t *size)
{
	size_t n = wlen(name);
	if (n + 1 > *size)
		return ERROR_MORE_DATA;
	memcpy(buffer, name, (n + 1) * sizeof(wchar));
	*size = (uint32_t)n;
	return ERROR_SUCCESS;
}

int CeRegEnumKeyEx(uint32_t hKey, int index, wchar *name, int *nameLength, int reserved,
	uint8_t *keyClass, int classLength, int lastWriteTime)
{
	Key *key = keyOf(hKey);
	Key *k;
	if (!key)
		return ERROR_INVALID_HANDLE;
	for (k = key->children; k && index > 0; k = k->next)
		index--;
	if (!k || index < 0)
		return ERROR_NO_MORE_ITEMS;
	return giveName(k->name, name, (uint32_t *)nameLength);
}

int CeRegEnumValue(uint32_t hKey, uint32_t index, wchar *name, uint32_t *nameLength, uint32_t reserved,
	uint32_t *type, uint8_t *data, uint32_t dataLength)
{
	Key *key = keyOf(hKey);
	Value *v;
	if (!key)
		return ERROR_INVALID_HANDLE;
	for (v = key->values; v && index > 0; v = v->next)
		index--;
	if (!v)
		return ERROR_NO_MORE_ITEMS;
	if (type)
		*type = v->type;
	return giveName(v->name[0] ? v->name : defaultName, name, nameLength);
}

int CeRegQueryInfoKey(uint32_t hKey, wchar *keyClass, int *classLength, int reserved, int *subKeys,
	int *maxSubKeyLength, int *maxClassLength, int *values, int *maxValueNameLength,
	int *maxValueLength, int securityDescriptor, int lastWriteTime)
{
	Key *key = keyOf(hKey);
	Key *k;
	Value *v;
	if (!key)
		return ERROR_INVALID_HANDLE;
	if (keyClass && classLength && *classLength > 0)
		keyClass[0] = 0;
	if (classLength)
		*classLength = 0;
	*subKeys = *maxSubKeyLength = *maxClassLength = 0;
	*values = *maxValueNameLength = *maxValueLength = 0;
	for (k = key->children; k; k = k->next) {
		(*subKeys)++;
		if ((int)wlen(k->name) > *maxSubKeyLength)
			*maxSubKeyLength = (int)wlen(k->name);
	}
	for (v = key->values; v; v = v->next) {
		(*values)++;
		if ((int)wlen(v->name) > *maxValueNameLength)
			*maxValueNameLength = (int)wlen(v->name);
		if ((int)v->length > *maxValueLength)
			*maxValueLength = (int)v->length;
	}
	return ERROR_SUCCESS;
}

int CeRegQueryValueEx(uint32_t hKey, const wchar *valueName, int reserved, uint32_t *type, uint8_t *data,
	int *dataLength)
{
	Key *key = keyOf(hKey);
	Value **found;
	if (!key)
		return ERROR_INVALID_HANDLE;
	found = findValue(key, valueName);
	if (!found)
		return ERROR_FILE_NOT_FOUND;
	*type = (*found)->type;
	if (data && *dataLength < (int)(*found)->length) {
		*dataLength = (int)(*found)->length;
		return ERROR_MORE_DATA;
	}
	if (data)
		memcpy(data, (*found)->data, (*found)->length);
	*dataLength = (int)(*found)->length;
	return ERROR_SUCCESS;
}

int CeRegSetValueEx(uint32_t hKey, const wchar *valueName, int reserved, uint32_t type, const uint8_t *data,
	int dataLength)
{
	Key *key = keyOf(hKey);
	Value **found;
	Value *v;
	if (!key)
		return ERROR_INVALID_HANDLE;
	found = findValue(key, valueName);
	if (found) {
		v = *found;
		free(v->data);
	} else {
		Value **last = &key->values;
		v = calloc(1, sizeof(Value));
		v->name = wdup(valueName ? valueName : empty, wlen(valueName));
		while (*last)
			last = &(*last)->next;
		*last = v;
	}
	v->type = type;
	v->length = dataLength > 0 ? (uint32_t)dataLength : 0;
	v->data = malloc(v->length + 1);
	if (v->length)
		memcpy(v->data, data, v->length);
	return ERROR_SUCCESS;
}

int CeRegCloseKey(uint32_t hKey)
{
	if (!keyOf(hKey))
		return ERROR_INVALID_HANDLE;
	if (hKey < 0x80000000u)
		handles[hKey - 1] = NULL;
	return ERROR_SUCCESS;
}

/* Removes the key with all of its subkeys; handles still open on them keep the detached keys. */
int CeRegDeleteKey(uint32_t hKey, const wchar *subKey)
{
	Key *key = keyOf(hKey);
	Key **link;
	if (!key)
		return ERROR_INVALID_HANDLE;
	key = walk(key, subKey, 0, NULL);
	if (!key)
		return ERROR_FILE_NOT_FOUND;
	if (!key->parent)
		return ERROR_ACCESS_DENIED;
	for (link = &key->parent->children; *link != key; link = &(*link)->next)
		;
	*link = key->next;
	key->parent = NULL;
	return ERROR_SUCCESS;
}

int CeRegDeleteValue(uint32_t hKey, const wchar *valueName)
{
	Key *key = keyOf(hKey);
	Value **found;
	Value *v;
	if (!key)
		return ERROR_INVALID_HANDLE;
	found = findValue(key, valueName);
	if (!found)
		return ERROR_FILE_NOT_FOUND;
	v = *found;
	*found = v->next;
	free(v->name);
	free(v->data);
	free(v);
	return ERROR_SUCCESS;
}
